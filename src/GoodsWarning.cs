/*
 * Builds a three-tab warning page. The quantity and expiry tabs carry record counts that are
 * fetched once, in the constructor. Each count is appended in parentheses, such as "(3)", or as
 * "(0)" when the service returns null or an empty list.
 */
using System;
using CYRAFEN.Trans.Trans_Layout;
using Xamarin.Forms;
using CYRAFEN.Normal;
using CYRAFEN.Service;

namespace CYRAFEN
{
    public class GoodsWarning : TabbedPage
    {
        public string less;
        public string pass;
        public GoodsWarning()
        {
            Title = "商品预警";
            //用于显示预警数量
            

                try
                {
                    // Both service calls run synchronously while the page is constructed. If the
                    // first call throws, the second is skipped. Any label that has not been set
                    // yet stays null and concatenates as nothing, so that tab title shows no
                    // count.
                    GoodsWarningRecordsService_GoodsWaring_List data = GoodsWarningRecordsService.GetGoodsWaring();
                    if (data != null && data.Data.Count != 0)
                    {
                        if (data.Data != null && data.Data.Count != 0)
                        {
                            less = "(" + data.Data.Count + ")";
                        }
                    }
                    else
                    {
                        less = "(0)";
                    }
                    GoodsWarningRecordsService_BatchWaring_List data2 = GoodsWarningRecordsService.GetBatchWaring();
                    if (data2 != null && data2.Data.Count != 0)
                    {
                        if (data2.Data != null && data2.Data.Count != 0)
                        {
                            pass = "(" + data2.Data.Count + ")";
                        }
                    }
                    else
                    {
                        pass = "(0)";
                    }
                }
                catch (Exception ex)
                {
                    Globe.LogDebugError("获取预警数量：获取预警数量失败" + ex.Message, "GoodsWarning");
                }
            
            //数量预警
            Children.Add(new GoodsWarning_Less() { Title = "数量预警" + less, Icon = StyleKit.TabImages.QuantityWarning });
            //过期预警
            Children.Add(new GoodsWarning_Pass() { Title = "过期商品" + pass, Icon = StyleKit.TabImages.DateWarning });
            //无库存商品
            Children.Add(new GoodsWarning_None() { Title = "无库存商品" });
        }
    }
}
