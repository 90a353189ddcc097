using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service
{
    /// <summary>
    /// The service for Supplier management
    /// </summary>
    public class SupplierService
    {
        /// <summary>
        /// Search the specified name, pageSize and pageIndex.
        /// </summary>
        /// <returns>The search.</returns>
        /// <param name="name">Name.</param>
        /// <param name="pageSize">Page size.</param>
        /// <param name="pageIndex">Page index.</param>
        public static List<SupplierService_Supplier> Search(string name, int pageSize, int pageIndex)
        {
            // Page size comes before page index, the same as the customer search but the reverse
            // of the batch and bin searches. Positions must match the remote Search.
            object[] param = new object[]{ name ,pageSize, pageIndex };
            // Rows come back as SupplierService_Supplier, not as the Supplier entity that GetByID
            // returns.
            return ApiClient.Instance.Invoke<List<SupplierService_Supplier>,object> ("ZALNOVEX.SupplierService.Search", param);
        }
            
		/// <summary>
		/// Gets the supplier by identifier.
		/// </summary>
		/// <returns>The supplier.</returns>
		/// <param name="id">Identifier.</param>
        public static Supplier GetByID(Guid id)
        {
            // The id is sent as the only argument.
            var param = new object[]{id};
            // This returns the Supplier entity, which is a different type from the search rows.
            return ApiClient.Instance.Invoke<Supplier,object> ("ZALNOVEX.SupplierService.GetByID",param);
        }
            
		/// <summary>
		/// Save the specified entity.
		/// </summary>
		/// <param name="entity">Entity.</param>
        public static void Save(Supplier entity)
        {
            // The whole entity goes as one argument. The method returns nothing, so any remotely
            // assigned id is not handed back here.
            var param = new object[]{entity};
            // One call is used for both new and existing suppliers.
            ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.SupplierService.Save",param);
        }
            
		/// <summary>
		/// Delete the specified id.
		/// </summary>
		/// <param name="id">Identifier.</param>
        public static void Delete(Guid id)
        {
            // Delete takes only the id. Disabling is a separate call.
            var param = new object[]{id};
            // No result is read back to confirm the delete.
            ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.SupplierService.Delete",param);
        }
            
		/// <summary>
		/// 设为无效。disabled=true
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="disabled">If set to <c>true</c> disabled.</param>
        public static void Disabled(Guid id, bool disabled)
        {
            // true marks the supplier as disabled and false re-enables it. The id comes first.
            var param = new object[]{id,disabled};
            // One remote method handles both directions, driven by the flag.
            ApiClient.Instance.Invoke<object[]> ("ZALNOVEX.SupplierService.Disabled",param);
        }
    }

	/// <summary>
	/// The service for supplier
	/// </summary>
    public class SupplierService_Supplier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupplierService_Supplier"/> class.
        /// </summary>
        public SupplierService_Supplier()
        {
            // Tag starts as an empty list, so a new row never has a null Tag unless it is
            // reassigned.
            Tag = new List<SupplierService_Tag>();
        }

        /// <summary>
        /// Gets or sets the account identifier.
        /// </summary>
        /// <value>The account identifier.</value>
        public Guid AccountID { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the no.
        /// </summary>
        /// <value>The no.</value>
        public string NO { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SupplierService_Supplier"/> disabled.
        /// </summary>
        /// <value><c>true</c> if disabled; otherwise, <c>false</c>.</value>
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets the phone.
        /// </summary>
        /// <value>The phone.</value>
        public string Phone { get; set; }

        /// <summary>
        /// Gets or sets the tel.
        /// </summary>
        /// <value>The tel.</value>
        public string Tel { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the create time.
        /// </summary>
        /// <value>The create time.</value>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        /// <value>The region.</value>
        public string Region { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this supplier is deleted.
        /// </summary>
        /// <value><c>true</c> if is delete; otherwise, <c>false</c>.</value>
        public bool IsDelete { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public List<SupplierService_Tag> Tag { get; set; }

        /// <summary>
        /// Gets or sets the taxer identifier.
        /// </summary>
        /// <value>The taxer identifier.</value>
        public string TaxID { get; set; }

        /// <summary>
        /// Gets or sets the postcode.
        /// </summary>
        /// <value>The postcode.</value>
        public string Postcode { get; set; }
    }
}
