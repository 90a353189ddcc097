using System;
using System.Collections.Generic;
using CYRAFEN.Api;
using CYRAFEN.Data;

namespace CYRAFEN.Service
{
    /// <summary>
    /// The service for Customer management
    /// </summary>
    public class CustomerService
    {
        /// <summary>
        /// 获取客户名称列表
        /// </summary>
        /// <returns></returns>
        public static List<CustomerService_CustomerOption> GetAll()
        {
            // The remote call takes no arguments. Each option carries its own Disabled and
            // IsDelete flags.
            var param = new object[]{};
            // The result is the short option type, with account id, id, name and flags only, not
            // the full customer row.
            return ApiClient.Instance.Invoke<List<CustomerService_CustomerOption>, object>("ZALNOVEX.CustomerService.GetAll", param);
        }
        /// <summary>
        /// Search the specified name, pageSize and pageIndex.
        /// </summary>
        /// <returns>The search.</returns>
        /// <param name="name">Name.</param>
        /// <param name="pageSize">Page size.</param>
        /// <param name="pageIndex">Page index.</param>
        public static List<CustomerService_Customer> Search(string name, int pageSize, int pageIndex)
        {
            // Page size comes before page index here, the reverse of the batch and bin searches.
            // The remote Search reads them by position, so swapping them would request the wrong
            // page.
            object[] param = new object[]{name, pageSize, pageIndex};
            // Rows come back as CustomerService_Customer, which carries tags and contact fields,
            // not as the Customer entity.
            return ApiClient.Instance.Invoke<List<CustomerService_Customer>, object> ("ZALNOVEX.CustomerService.Search", param);
        }
            
		/// <summary>
		/// Gets the customer by identifier.
		/// </summary>
		/// <returns>The customer.</returns>
		/// <param name="id">Identifier.</param>
        public static Customer GetByID(Guid id)
        {
            // The id is sent as the only argument.
            var param = new object[]{id};
            // GetByID returns the Customer entity, a different type from the search rows. Editing
            // code must convert between the two where needed.
            return ApiClient.Instance.Invoke<Customer, object>("ZALNOVEX.CustomerService.GetByID", param);
        }
            
		/// <summary>
		/// Save the specified entity.
		/// </summary>
		/// <param name="entity">Entity.</param>
        public static void Save(Customer entity)
        {
            // The whole entity is sent as one argument. The method returns nothing, so any id
            // assigned remotely is not handed back by this call.
            var param = new object[]{entity};
            // Save is used for both new and existing customers; only the entity decides which.
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.CustomerService.Save", param);
        }
            
		/// <summary>
		/// Delete the specified id.
		/// </summary>
		/// <param name="id">Identifier.</param>
        public static void Delete(Guid id)
        {
            // Delete takes only the id. Disabling is a separate call and does not delete.
            var param = new object[]{id};
            // No result is read back, so the caller gets no confirmation from this call.
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.CustomerService.Delete", param);
        }
            
		/// <summary>
		/// Disabled the specified id and disabled.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="disabled">If set to <c>true</c> disabled.</param>
        public static void Disabled(Guid id,bool disabled)
        {
            // true disables the customer and false re-enables it. The id comes first.
            var param = new object[]{id,disabled};
            // One remote method handles both directions, driven by the flag.
            ApiClient.Instance.Invoke<object[]>("ZALNOVEX.CustomerService.Disabled", param);
        }
    }

    #region Model Customer
    /// <summary>
    /// Customer search service list
    /// </summary>
    public class CustomerService_CustomerOption
    {
        /// <summary>
        /// Gets or sets the account identifier.
        /// </summary>
        /// <value>The account identifier.</value>
        public Guid AccountID { set; get; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ID { set; get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CustomerService_CustomerOption"/> disabled.
        /// </summary>
        /// <value><c>true</c> if disabled; otherwise, <c>false</c>.</value>
        public bool Disabled { set; get; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CustomerService_CustomerOption"/> is delete.
        /// </summary>
        /// <value><c>true</c> if is delete; otherwise, <c>false</c>.</value>
        public bool IsDelete { set; get; }
    }

	/// <summary>
	/// Customer services for Customer
	/// </summary>
    public class CustomerService_Customer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerService_Customer"/> class.
        /// </summary>
        public CustomerService_Customer()
        {
            // Starting with an empty list means a new row never has a null Tag. Code can add or
            // enumerate tags without a null check unless Tag is later set to null.
            Tag = new List<CustomerService_Tag>();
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
        /// Gets or sets a value indicating whether this <see cref="CustomerService_Customer"/> disabled.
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
        /// Gets or sets a value indicating whether this customer is deleted.
        /// </summary>
        /// <value><c>true</c> if is delete; otherwise, <c>false</c>.</value>
        public bool IsDelete { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public List<CustomerService_Tag> Tag { get; set; }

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

	/// <summary>
	/// Customser tag for customer
	/// </summary>
    public class CustomerService_Tag
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name of the tag.
        /// </summary>
        /// <value>The name of the tag.</value>
        public string TagName { get; set; }
    }
    #endregion
}
