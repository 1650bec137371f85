/*
 * Plain value holders with get/set properties and no logic. Category has the same five values as a
 * category row handled by Categories. CategoryItem adds a category reference, a timestamp and
 * image data. No property checks or converts its value.
 */
using System;
using QuanoLix.easySuite.Controllers.CommonFunctions;
using QuanoLix.easySuite.Controllers.IOFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    /// <summary>
    /// Its properties match CATEGORYID, CATEGORYNAME, CATEGORYDESCRIPTION, CATEGORYPARENTID and
    /// CATEGORYISDELETED by name. Unset values default to 0, null or false.
    /// </summary>
    public class Category
    {
        private int categoryID;
        private string categoryName;
        private string categoryDescription;
        private int categoryParentID;
        private Boolean categoryIsDeleted;

        public Category()
        {
            // Constructor
        }
        /// <summary>
        /// Each property reads and writes its private field directly, so any value is accepted,
        /// including negative ids and null strings.
        /// </summary>
        public int CategoryID
        {
            get => categoryID;
            set => categoryID = value;
        }
        public string CategoryName
        {
            get => categoryName;
            set => categoryName = value;
        }
        public string CategoryDescription
        {
            get => categoryDescription;
            set => categoryDescription = value;
        }
        public int CategoryParentID
        {
            get => categoryParentID;
            set => categoryParentID = value;
        }
        public Boolean CategoryIsDeleted
        {
            get => categoryIsDeleted;
            set => categoryIsDeleted = value;
        }
    }

    /// <summary>
    /// Carries both the id and the name of the category an item belongs to. The two are set
    /// separately, and nothing keeps them consistent.
    /// </summary>
    public class CategoryItem
    {
        private int categoryItemID;
        private int categoryItemCategoryID;
        private string categoryItemCategoryName;
        private string categoryItemName;
        private string categoryItemDescription;
        private int categoryItemParentID;
        /// <summary>
        /// Defaults to DateTime.MinValue until it is set, and setting it does not change any other
        /// value.
        /// </summary>
        private DateTime categoryItemLastUpdated;
        private string categoryItemImageFileName;
        /// <summary>
        /// Held as a plain string, separate from CategoryItemImageFileName. Setting one does not
        /// change the other.
        /// </summary>
        private string categoryItemEmbeddedImage;
        private Boolean categoryItemIsDeleted;

        public CategoryItem()
        {
            // constructor
        }
        public int CategoryItemID
        {
            get => categoryItemID;
            set => categoryItemID = value;
        }
        public int CategoryItemCategoryID
        {
            get => categoryItemCategoryID;
            set => categoryItemCategoryID = value;
        }
        public string CategoryItemCategoryName
        {
            get => categoryItemCategoryName;
            set => categoryItemCategoryName = value;
        }
        public string CategoryItemName
        {
            get => categoryItemName;
            set => categoryItemName = value;
        }
        public string CategoryItemDescription
        {
            get => categoryItemDescription;
            set => categoryItemDescription = value;
        }
        public int CategoryItemParentID
        {
            get => categoryItemParentID;
            set => categoryItemParentID = value;
        }
        public DateTime CategoryItemLastUpdated
        {
            get => categoryItemLastUpdated;
            set => categoryItemLastUpdated = value;
        }
        public string CategoryItemImageFileName
        {
            get => categoryItemImageFileName;
            set => categoryItemImageFileName = value;
        }
        public string CategoryItemEmbeddedImage
        {
            get => categoryItemEmbeddedImage;
            set => categoryItemEmbeddedImage = value;
        }
        public Boolean CategoryItemIsDeleted
        {
            get => categoryItemIsDeleted;
            set => categoryItemIsDeleted = value;
        }
    }
}
