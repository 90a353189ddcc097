/*
 * Provides a cancellable wrapper over the Xamarin.Forms device timer, and a vertical tab header
 * whose icon and caption are built per platform from a view model's tab text. TimerWrapper's Start
 * and Stop share one CancellationTokenSource field: each Start binds its timer to the source
 * current at that moment, and Stop retires that source, so later Starts are unaffected.
 * TabsSelected does all its work in its constructor.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using CYRAFEN.ForTabbedPage;
using CYRAFEN.Normal;

namespace TorvaRen
{
    public class TimerWrapper
    {
        private readonly Action callback;
        private readonly bool shouldRepeat;

        private readonly TimeSpan timespan;
        /// <summary>
        /// Replaced by Stop each time it is cancelled, so a cancelled source is never handed to a
        /// new timer.
        /// </summary>
        private CancellationTokenSource cancellation;

        public TimerWrapper(TimeSpan timespan, bool shouldRepeat, Action callback)
        {
            this.timespan = timespan;
            this.callback = callback;
            this.shouldRepeat = shouldRepeat;
            cancellation = new CancellationTokenSource();
        }

        public void Start()
        {
            // Captures the source now so that a later Stop, which replaces the field, still
            // cancels this timer.
            var cts = cancellation;
            Device.StartTimer(timespan,
                () =>
                {
                    // After Stop the timer fires once more, skips the callback and returns false
                    // to end itself.
                    if (cts.IsCancellationRequested)
                        return false;
                    callback.Invoke();
                    // Returning false ends a one-shot timer right after its first callback.
                    return shouldRepeat;
                });
        }

        public void Stop()
        {
             // Swaps in a fresh source atomically and cancels the old one, so Start can be called
             // again afterwards.
             Interlocked.Exchange(ref cancellation, new CancellationTokenSource()).Cancel();
        }
    }
}

namespace Carousel.TabsSelected
{
    public class TabsSelected : StackLayout
    {
        public TabsSelected(HomeViewModel temp)
        {
            ClassId = temp.tab;
            Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            HeightRequest = 2.2 * Globe.Rem;
            WidthRequest = Globe.ScreenWidth;
            BackgroundColor = Color.FromHex("e0e0e0");
            Padding = new Thickness(7, 10, 7, 2);
            Margin = 0;
            Image img = new Image { HeightRequest = 0.6 * Globe.Rem };
            Label lb = new Label { FontSize = 0.4 * Globe.Rem, TextColor = Color.Black, HorizontalOptions = LayoutOptions.Center };
            // Only iOS and Android add children; on any other platform the header stays empty.
            Device.OnPlatform(
                iOS: () =>
                {
                    Children.Add(new Image { Source = "pin.png", HeightRequest = 20 });
                    Children.Add(new Label { Text = temp.tab, FontSize = 11, HorizontalOptions = LayoutOptions.Center });
                },
                Android: () =>
                {
                    lb.Text = temp.tab;
                    Children.Add(img);
                    if (temp.tab == "首页")
                    {
                        img.Source = StyleKit.TabImages.Home;
                    }
                    else if (temp.tab == "记录")
                    {
                        img.Source = StyleKit.TabImages.Record;
                    }
                    else if (temp.tab == "库存")
                    {
                        img.Source = StyleKit.TabImages.Inventory;
                    }
                    else
                    {
                        // Any tab text other than the three above, including null, gets the user
                        // icon.
                        img.Source = StyleKit.TabImages.User;
                    }
                    Children.Add(lb);
                });
        }
    }
}
