/*
 * Opens the detail drawer for one to-do task. ShowTaskDetailPage first marks the task read on the
 * server, then fills a new item view model with the task's detail and read list. It binds that
 * view model to a new drawer page, wires the page's done and download buttons, and pushes the page
 * to the app controller. The done handler marks the task done and reloads the same view model.
 */
using Newtonsoft.Json;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.TodoPage.DrawerPage;
using onlineClass.MainView.TodoPage.ViewModel;
using RestSharp;
using static onlineClass.RSShellData;
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace onlineClass.MainView.TodoPage.Model
{
    public class RSTodoTaskForwardModel
    {
        /// <summary>
        /// Created on the first call to GetInstance and returned by every later call, so all
        /// callers share one m_TodoModel.
        /// </summary>
        static private RSTodoTaskForwardModel staticInstance;
        private RSTodoTaskModel m_TodoModel = new RSTodoTaskModel();

        static public RSTodoTaskForwardModel GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSTodoTaskForwardModel();
            }
            return staticInstance;
        }
        public async void ShowTaskDetailPage(object obj)
        {
            // The caller must pass the task ID as a string, because the direct cast throws for any
            // other type.
            string strTaskID = (string)obj;
            RSCloudDesktopTodoItemViewModel ivm = new RSCloudDesktopTodoItemViewModel();
            ivm.TodoTaskID = strTaskID;
            // The three requests run one after another, so the view model is fully loaded before
            // the page is built and shown.
            await m_TodoModel.HttpTaskTodoItemReadDone(ivm.TodoTaskID, "READ_ONE");
            await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(ivm);
            await m_TodoModel.HttpGetTaskTodoTabItemContentReadList(ivm);

            RSTodoTaskDrawerPage pge = new RSTodoTaskDrawerPage();
            pge.DataContext = ivm;

            // Each call creates a new view model, so these subscriptions belong to that page
            // alone.
            ivm.TaskTodoDoneClicked += this.TaskTodoDoneClicked;
            ivm.DownloadBtnClicked += RSDownloadModel.GetInstance().TaskTodoResDownloadBtnClicked;
            //推送一份当前所选页面到抽屉
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.DrawerPageEvent, pge);
        }

        private async void TaskTodoDoneClicked(object vm)
        {
            RSCloudDesktopTodoItemViewModel ivm = vm as RSCloudDesktopTodoItemViewModel;
            // The detail and read list are fetched again only if marking the task done reports
            // success, which refreshes the open page in place.
            if (await m_TodoModel.HttpTaskTodoItemReadDone(ivm.TodoTaskID, "DONE_ONE"))
            {
                await m_TodoModel.HttpGetTaskTodoTabItemContentDetail(ivm);
                await m_TodoModel.HttpGetTaskTodoTabItemContentReadList(ivm);
            }
        }
    }
}
