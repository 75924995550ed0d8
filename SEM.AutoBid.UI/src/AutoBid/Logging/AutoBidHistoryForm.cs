/*
 * Shows the auto-bid summary history of one task in a read-only grid. The constructor keeps the
 * task, builds the designer controls and then sets a task-specific title and a loading overlay.
 * OnLoad starts a background thread that fetches the task's summaries into a shared list. Its
 * completion callback either logs and reports the error or binds that list to the grid, then hides
 * the overlay. Closing the form cancels the fetch if it is still running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors;
using SEM.AutoBid.Business;
using SEM.Autobid.Common.TaskModel;
using SEM.Common;
using SEM.CrawlerComm;

namespace SEM.AutoBid.UI.AutoBid.Logging
{
    public partial class AutoBidHistoryForm : XtraForm
    {
        public AutoBidHistoryForm(AutoBidTask task)
        {
            _task = task;
            InitializeComponent();
            // Runs after InitializeComponent so its title replaces the designer's plain caption.
            InitializeData();
        }

        private AutoBidTask _task;
        private List<AutoBidSummary> summarySourse = new List<AutoBidSummary>();
        private CustomThread thread;
        private LoadingControler loading;

        private void InitializeData()
        {
            this.Text = string.Format("调词历史 - {0}", _task.Name);

            loading = LoadingControler.GetInstance(this);
            loading.SetLoadingText("正在加载调词历史记录...");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadSummary();
        }

        private void LoadSummary()
        {
            loading.ShowLoading();

            // The worker appends into this same list, which is then bound as the grid's source; a
            // null result leaves it empty and the grid shows no rows.
            summarySourse.Clear();

            thread = CustomThread.Start("load summary", () =>
            {
                var summaries = TaskBll.Instance.GetTaskAutoBidSummary(_task.AccountId, _task.Id);
                if (summaries != null)
                {
                    summarySourse.AddRange(summaries);
                }
            }, result =>
                {
                    if (result.IsCancelled) return;

                    if (result.Exception != null)
                    {
                        LogHandlerService.DefaultLogger.WriteLog(result.Exception);
                        XtraMessageBox.Show(this, result.Exception.Message, "获取调词历史失败", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    }
                    else
                    {
                        this.gridControlBidsummary.DataSource = this.summarySourse;
                        this.gridControlBidsummary.RefreshDataSource();
                    }

                    loading.HideLoading();
                });
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Only a load that is still running is cancelled; a finished one needs nothing.
            if (thread != null && thread.Status == ThreadWorkerStates.Running)
            {
                thread.Cancel();
                thread = null;
            }
            base.OnClosing(e);
        }
    }
}
