/*
 * Turns a search results page into a ParserResult. The HTML is first washed of scripts, styles and
 * comments, and its tag-space regex matches are replaced with "><". The keyword is read from the
 * unwashed page title with BaiduTitleSuffix removed. The washed markup and a fixed list of four
 * position rules (left, top, right, brand) then go to ParserUtils.ParseAd. The rules are built
 * once in the constructor and reused on every Parse call. Their list order decides the order of
 * ads in the result.
 */
using System.Collections.Generic;
using SEM.CrawlerComm;

namespace SEM.AdParser
{
    internal class BaiduAutoBidParser : SearchEngineAdParser
    {
        /// <summary>
        /// Built once and only read afterwards, so every Parse call on this instance matches
        /// against the same rules.
        /// </summary>
        private readonly List<AdTypeParseRule> _parseRules;
        private readonly ParserUtils _parserUtils = new ParserUtils();

        public BaiduAutoBidParser()
        {
            _parseRules = CreateParseRule();
        }

        /// <summary>
        /// Each rule's AdType must be the name of a PositionType member, because ParseAd converts
        /// it back with Enum.Parse. ParseRule cuts out one text block per ad, and the attribute
        /// regexes run only inside that block.
        /// </summary>
        private List<AdTypeParseRule> CreateParseRule()
        {
            List<AdTypeParseRule> parseRules = new List<AdTypeParseRule>();

            // left ad parse rule
            AdTypeParseRule leftAdParseRule =
                new AdTypeParseRule
                    {
                        AdType = PositionType.BaiduLeft.ToString(),
                        ParseRule = RegexExpressions.BaiduAdLeft,
                        AdAttributeParseRule = new AdAttributeParseRule
                                                   {
                                                       DisplayUrl = RegexExpressions.BaiduAdLeftDisplayUrl,
                                                       IsDeepLink = RegexExpressions.BaiduDeepLink,
                                                       Title = RegexExpressions.BaiduAdLeftTitle,
                                                       Description = RegexExpressions.BaiduAdLeftDescription,
                                                   }
                    };
            // Left is added before top, so left ads come first in the result list.
            parseRules.Add(leftAdParseRule);

            AdTypeParseRule topAdParseRule =
                new AdTypeParseRule
                {
                    AdType = PositionType.BaiduTop.ToString(),
                    ParseRule = RegexExpressions.BaiduAdTop,
                    AdAttributeParseRule = new AdAttributeParseRule
                    {
                        DisplayUrl = RegexExpressions.BaiduAdTopDisplayUrl,
                        IsDeepLink = RegexExpressions.BaiduDeepLink,
                        Title = RegexExpressions.BaiduAdTopTitle,
                        Description = RegexExpressions.BaiduAdTopDescription
                    }
                };
            parseRules.Add(topAdParseRule);

            // right ad parse rule
            AdTypeParseRule rightAdParseRule =
                new AdTypeParseRule
                    {
                        AdType = PositionType.BaiduRight.ToString(),
                        ParseRule = RegexExpressions.BaiduAdRight,
                        AdAttributeParseRule = new AdAttributeParseRule
                                                   {
                                                       DisplayUrl = RegexExpressions.BaiduAdRightDisplayUrl,
                                                       Title = RegexExpressions.BaiduAdRightTitle,
                                                       Description = RegexExpressions.BaiduAdRightDescription,
                                                   }
                    };
            // The right and brand rules set no IsDeepLink regex, so ParseAd records IsDeepLink as
            // 0 for them. DisplayUrl must still be set, since ParseAd uses it without a null
            // check.
            parseRules.Add(rightAdParseRule);

            //brand ad parse rule
            AdTypeParseRule brandAdParseRule =
                new AdTypeParseRule
                {
                    AdType = PositionType.BaiduBrand.ToString(),
                    ParseRule = RegexExpressions.BaiduAdBrand,
                    AdAttributeParseRule = new AdAttributeParseRule
                    {
                        DisplayUrl = RegexExpressions.BaiduAdBrandDisplayUrl,
                        Title = RegexExpressions.BaiduAdBrandTitle,
                        Description = RegexExpressions.BaiduAdBrandDescription,
                    }
                };
            parseRules.Add(brandAdParseRule);

            // Order here is left, top, right, brand; ParseAd keeps this order in its output.
            return parseRules;
        }


        /// <summary>
        /// Script, style and comment blocks are removed before the tag-space pass, so that pass and
        /// the later ad regexes see only the remaining markup.
        /// </summary>
        protected override string StringWasher(string input)
        {
            string washedField =
                RegexExpressions.RegexScriptWasher.Replace(input,"");

            washedField =
                RegexExpressions.RegexStyleWasher.Replace(washedField , "");

            washedField =
            RegexExpressions.RegexCommentWasher.Replace(washedField, "");

            // replace the matches with ><
            washedField =
                RegexExpressions.RegexTagSpaceWasher.Replace(washedField, "><");

            return washedField;
        }

        public override  ParserResult Parse(string html)
        {
            string washedResult = StringWasher(html);
           
            // The keyword comes from the raw html, not washedResult. A title of "shoes" followed
            // by BaiduTitleSuffix yields "shoes", and a page without a title yields an empty
            // keyword.
            ParserResult result = new ParserResult();
            
            // extract the search keywords from the page title
            result.Keyword = _parserUtils.GetSearchKeyword(html).Replace(BaiduTitleSuffix, string.Empty).Trim();

            // the search engine type is baidu 
            result.SearchEngineType = SEM.CrawlerComm.SearchEngineType.Baidu;

            // add parsed ad list
            result.AdList = _parserUtils.ParseAd(washedResult, _parseRules);

            // AdList is empty, not null, when no rule matches.
            return result;
        }
   }
}
