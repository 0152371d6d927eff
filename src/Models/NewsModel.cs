/*
 * Represents a news item stored in SQLite. Its text fields are wrapped as HTML sources for web
 * views, and its commands open its links externally or push a detail page. Each of the three
 * HtmlWebViewSource properties is computed on every read and returns null when its underlying
 * string is null or empty.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SQLite.Net.Attributes;
using MelbeTor.Views;
using Xamarin.Forms;

namespace MelbeTor.Models
{
    public class NewsModel
    {
        [PrimaryKey]
        public int NewsId { get; set; }

        public string Title { get; set; }

        public string ShortDescription { get; set; }

        public string LongDescription { get; set; }

        public DateTime Date { get; set; }

        public string VideoUrl { get; set; }

        public string Url { get; set; }



        /// <summary>
        /// Ignored by SQLite because it is derived from LongDescription and not stored.
        /// </summary>
        [Ignore]
        public HtmlWebViewSource LongDescriptionHtmlSource
        {
            get
            {
                if (!string.IsNullOrEmpty(LongDescription))
                {
                    // The stored text is used directly as HTML markup, and a new source object is
                    // created on each read.
                    return new HtmlWebViewSource() { Html = LongDescription };
                }
                return null;
            }
        }

        [Ignore]
        public HtmlWebViewSource VideoUrlHtmlSource
        {
            get
            {
                if (!string.IsNullOrEmpty(VideoUrl))
                {
                    return new HtmlWebViewSource() { Html = VideoUrl };
                }
                return null;
            }
        }

        [Ignore]
        public HtmlWebViewSource UrlHtmlSource
        {
            get
            {
                if (!string.IsNullOrEmpty(Url))
                {
                    return new HtmlWebViewSource() { Html = Url };
                }
                return null;
            }
        }

        /// <summary>
        /// The hash is the primary key, so items with the same NewsId hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return NewsId;
        }

        public ICommand ShowVideoCommand
        {
            get
            {
                return new RelayCommand(ShowVideo);
            }
        }

        /// <summary>
        /// The same VideoUrl string that VideoUrlHtmlSource renders as HTML is parsed here as a URI
        /// and handed to the platform to open.
        /// </summary>
        private void ShowVideo()
        {
            Device.OpenUri(new Uri(VideoUrl));
        }

        public ICommand ShowUrlCommand
        {
            get
            {
                return new RelayCommand(ShowUrl);
            }
        }

        private void ShowUrl()
        {
            // Url is likewise rendered as HTML by UrlHtmlSource and opened as a URI here.
            Device.OpenUri(new Uri(Url));
        }

        public ICommand SelectedNewsCommand
        {
            get
            {
                return new RelayCommand(SelectedNews);
            }
        }

        private async void SelectedNews()
        {
            // The detail page receives this news item itself.
            await App.Navigator.PushAsync(new DetailsNewsPage(this));
        }
    }
}
