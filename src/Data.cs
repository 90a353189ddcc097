/*
 * Wraps service result lists in ObservableCollection subclasses, one per record type, so pages can
 * bind them as list sources and pick up later adds and removes. Every constructor copies the given
 * list item by item in its original order. An empty list gives an empty collection, and a null
 * list throws when the loop starts. The collection is a separate container, so adding to or
 * removing from the source list afterwards does not change it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CYRAFEN
{
    public class Data_CustomerSelect : ObservableCollection<Service.CustomerService_Customer>
    {
        public Data_CustomerSelect(List<Service.CustomerService_Customer> data)
        {
            foreach (var d in data)
            {
                // Each Add raises CollectionChanged, but no handler can be attached yet inside the
                // constructor, so filling triggers no UI updates.
                Add(d);
            }
        }

    }
    /// <summary>
    /// Holds TagOption records, a different type from the CustomerTag.Tags items that
    /// CustomerManage_TagSelect lists.
    /// </summary>
    public class Data_CustomerTag : ObservableCollection<Service.TagService_TagOption>
    {
        public Data_CustomerTag(List<Service.TagService_TagOption> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_GoodsDamage : ObservableCollection<Service.GoodsDamageRecordsService_GoodsDamageRecords>
    {
        public Data_GoodsDamage(List<Service.GoodsDamageRecordsService_GoodsDamageRecords> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    /// <summary>
    /// This class and the next two hold the three goods-warning record types, each in its own
    /// collection.
    /// </summary>
    public class Data_GoodsWarningLess : ObservableCollection<Service.GoodsWarningRecordsService_GoodsWaring>
    {
        public Data_GoodsWarningLess(List<Service.GoodsWarningRecordsService_GoodsWaring> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_GoodsWarningNone : ObservableCollection<Service.GoodsWarningRecordsService_GetEmptyStockGoods>
    {
        public Data_GoodsWarningNone(List<Service.GoodsWarningRecordsService_GetEmptyStockGoods> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_GoodsWarningPass : ObservableCollection<Service.GoodsWarningRecordsService_BatchWaring>
    {
        public Data_GoodsWarningPass(List<Service.GoodsWarningRecordsService_BatchWaring> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_InventorySelect : ObservableCollection<Service.InventoryService_InventoryForStockOut>
    {
        public Data_InventorySelect(List<Service.InventoryService_InventoryForStockOut> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    /// <summary>
    /// Its item type lives under Service.StockOutService rather than directly under Service.
    /// </summary>
    public class Data_OrderManage : ObservableCollection<Service.StockOutService.StockOutService_StockOutListView>
    {
        public Data_OrderManage(List<Service.StockOutService.StockOutService_StockOutListView> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    /// <summary>
    /// Like every class here, it only copies items and adds no members of its own.
    /// </summary>
    public class Data_ProcurementRecoreds : ObservableCollection<Service.PurchaseRecordsService_Record>
    {
        public Data_ProcurementRecoreds(List<Service.PurchaseRecordsService_Record> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_ReturnRecords : ObservableCollection<Service.ReturnRecordsService_ReturnRecords>
    {
        public Data_ReturnRecords(List<Service.ReturnRecordsService_ReturnRecords> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_StockInT : ObservableCollection<Service.ReturnSIService_ReturnList>
    {
        public Data_StockInT(List<Service.ReturnSIService_ReturnList> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    public class Data_SupplierService : ObservableCollection<Service.SupplierService_Supplier>
    {
        public Data_SupplierService(List<Service.SupplierService_Supplier> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
    /// <summary>
    /// Holds TagModel records, separate from the TagOption records in Data_CustomerTag.
    /// </summary>
    public class Data_TagManage : ObservableCollection<Service.TagService_TagModel>
    {
        public Data_TagManage(List<Service.TagService_TagModel> data)
        {
            foreach (var d in data)
            {
                Add(d);
            }
        }

    }
}
