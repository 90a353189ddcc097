/*
 * Holds a single tab string for a bottom tab.
 */
namespace CYRAFEN.ForTabbedPage
{
    /// <summary>
    /// 底部标签
    /// </summary>
    public class HomeViewModel
    {
        public string tab { get; set; }
    }
}
