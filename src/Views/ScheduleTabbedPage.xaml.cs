/*
 * Tabbed schedule page that builds one SchedulePage tab per event day. With a network connection
 * the days come from the day-schedule web service for the event code kept in Settings; without one
 * they come from local storage through DataService. Each day becomes a tab titled with its
 * description; an empty list leaves the page with no tabs.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MelbeTor.Models;
using MelbeTor.Helpers;
using MelbeTor.WebServices;
using MelbeTor.Services;

namespace MelbeTor.Views
{
    public partial class ScheduleTabbedPage : TabbedPage
    {
        
        
          public ScheduleTabbedPage()
        {
            InitializeComponent();
    
            if (Device.OS == TargetPlatform.iOS)
            {
                this.BarBackgroundColor = Color.Default;
                this.BarTextColor = Color.Default;

            }

            // The async void call is not awaited, so the constructor returns and the tabs appear
            // only once the days have loaded.
            loadSchedule();
        }

        private async void loadSchedule()
        {
            DayScheduleWebServices dayScheduleWebServices = new DayScheduleWebServices();
            List<DayModel> lsDays = new List<DayModel>();
            DataService dataService = new DataService();

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // Settings.EventCode is stored as a string and must parse as an integer here, or
                // int.Parse throws.
                lsDays = await dayScheduleWebServices.GetAllDaySchedule(int.Parse(Settings.EventCode));
                if (lsDays.Count > 0)
                {
                    foreach (DayModel day in lsDays)
                    {
                        this.Children.Add(new SchedulePage(day.Description, 1, ""));
                    }
                }

            }
            else
            {
                // Offline fallback: reads the DayModel rows already stored on the device.
                lsDays = dataService.Get<DayModel>(false);
                if (lsDays.Count > 0)
                {
                    foreach (DayModel day in lsDays)
                    {
                        this.Children.Add(new SchedulePage(day.Description, 1, ""));
                    }
                   
                }
            }
        }
    }
}
