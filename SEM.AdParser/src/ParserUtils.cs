/*
 * Holds helpers that turn page HTML into plain values. GetSearchKeyword cuts the text between the
 * first "<title>" and the first "</title>". RemoveHtmlTag strips tags and then HTML-decodes.
 * ParseAd applies each rule's block regex and, inside each block, its attribute regexes to build
 * AdInformation records ranked per position.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using SEM.CrawlerComm;
using SEM.CrawlerEngine.Entity;

namespace SEM.AdParser
{
    internal sealed class ParserUtils
    {
        private const string TitleStart = "<title>";
        private const string TitleEnd = "</title>";
        /// <summary>
        /// The lazy quantifier ends each match at the first '&gt;', so "&lt;b&gt;x&lt;/b&gt;"
        /// becomes "x" instead of losing the text between the tags.
        /// </summary>
        private static readonly Regex RegexHtmlTag = new Regex("<.*?>");

        /// <summary>
        /// Remove the HTML tag
        /// </summary>
        /// <param name="input">input</param>
        /// <returns></returns>
        public string RemoveHtmlTag(string input)
        {
            string washedField = RegexHtmlTag.Replace(input, "");
            // Decoding runs after stripping, so an encoded "&lt;b&gt;" survives as literal "<b>"
            // text rather than being removed as a tag.
            return HttpUtility.HtmlDecode(washedField);
        }

        public string GetSearchKeyword(string html)
        {
            int indexTitleStart = html.IndexOf(TitleStart, StringComparison.InvariantCultureIgnoreCase);
            int indexTitleEnd = html.IndexOf(TitleEnd, StringComparison.InvariantCultureIgnoreCase);

            // Both searches ignore case. For "<title>abc</title>", start is 0 and end is 10, so
            // Substring(7, 10 - 0 - 7) returns "abc".
            if (indexTitleStart != -1 && indexTitleEnd != -1 && indexTitleEnd >= indexTitleStart)
            {
                return html.Substring(indexTitleStart + TitleStart.Length, indexTitleEnd - indexTitleStart - TitleStart.Length);
            }
            // Returned when either tag is missing or the closing tag comes first.
            return string.Empty;
        }


        public List<AdInformation> ParseAd(string input, List<AdTypeParseRule> adTypeParseRules)
        {
            List<AdInformation> adList = new List<AdInformation>();

            foreach (AdTypeParseRule adTypeParseRule in adTypeParseRules)
            {
                // Enum.Parse throws if AdType is not a PositionType name, which aborts the whole
                // parse.
                PositionType positionType =
                    (PositionType) Enum.Parse(typeof (PositionType), adTypeParseRule.AdType);

                // Matches come back in document order and do not overlap, so each block is counted
                // once.
                MatchCollection matchCollection = adTypeParseRule.ParseRule.Matches(input);

                for(int i=0; i<matchCollection.Count; ++i)
                {
                    AdInformation adInfo = new AdInformation();
                    adInfo.PostionType = positionType;

                    // A null Title or Description regex gives an empty string. A regex that finds
                    // nothing also gives one, because an unsuccessful Match has an empty Value.
                    adInfo.Title = adTypeParseRule.AdAttributeParseRule.Title == null
                                        ? string.Empty
                                        :
                                        RemoveHtmlTag(
                                            adTypeParseRule.AdAttributeParseRule.Title.Match(matchCollection[i].Value).
                                                Value).Trim();
                    adInfo.Description = adTypeParseRule.AdAttributeParseRule.Description == null
                                             ? string.Empty
                                             :
                                             RemoveHtmlTag(
                                                 adTypeParseRule.AdAttributeParseRule.Description.Match(
                                            matchCollection[i].Value).Value).Trim();
                    // No null check here, so every rule must supply a DisplayUrl regex.
                    adInfo.DisplayUrl =
                        RemoveHtmlTag(
                            adTypeParseRule.AdAttributeParseRule.DisplayUrl.Match(matchCollection[i].Value).Value).Trim();
                    if (adTypeParseRule.AdAttributeParseRule.IsDeepLink != null)
                    {
                        adInfo.IsDeepLink =
                            adTypeParseRule.AdAttributeParseRule.IsDeepLink.IsMatch(matchCollection[i].Value)
                                ? 1
                                : 0;
                    }
                    else
                    {
                        adInfo.IsDeepLink = 0;
                    }

                    //fill the rank  
                    adInfo.Rank = i + 1;

                    // Rank is 1-based and restarts for each rule, so the second top ad gets Rank 2
                    // no matter how many left ads came before it.
                    adList.Add(adInfo);
                }
            }


            // Ads are grouped by rule in list order, then by match order; empty input rules give
            // an empty list.
            return adList;
        }
    }
}
