/*
 * Shows one of Pages at a time as its Content and moves by a signed step that wraps around both
 * ends.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace CYRAFEN
{
    /// <summary>
    /// 轮播图：一次显示 Pages 中的一页，AdvancePage 翻页
    /// </summary>
    public class ManualCarouselView : ContentView
    {
        public List<Layout> Pages { get; set; } = new List<Layout>();

        public int CurrentIndex { get; private set; }

        public void Initialise(int index, View indicator)
        {
            CurrentIndex = index;
            Content = Pages.Count > 0 ? Pages[index] : null;
        }

        public void AdvancePage(int step)
        {
            if (Pages.Count == 0)
                return;
            // The double modulo keeps negative steps in range: with 3 pages, index 0 and step -1
            // give ((-1 % 3) + 3) % 3 = 2.
            CurrentIndex = ((CurrentIndex + step) % Pages.Count + Pages.Count) % Pages.Count;
            Content = Pages[CurrentIndex];
        }
    }
}
