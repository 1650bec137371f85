/*
 * Holds one brand record as plain fields with public getters and setters: ids for the brand,
 * manufacturer, type, weight and spool, name strings, a description and two flags. It has no logic
 * of its own.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
	using QuanoLix.easySuite.DALController;
	using QuanoLix.easySuite.IOFunctions;

	/// <summary>
	/// Summary description for Brand.
	/// </summary>
	public class Brand
	{
		private int brandID;
		private int brandManufacturerID;
		/// <summary>
		/// The manufacturer name is stored next to the manufacturer id, but nothing here keeps the
		/// two consistent; each is set on its own.
		/// </summary>
		private string brandManufacturerName;
		private string brandName;
		private string brandDisplayName;
		private int brandTypeID;
		private int brandWeightID;
		private int brandSpoolID;
		private string brandDescription;
		/// <summary>
		/// Both flags default to false and change only through their properties.
		/// </summary>
		private bool brandIsIncluded;
		private bool brandIsDeleted;
		
		public Brand()
		{
		}
		public int BrandID{
			set{ brandID = value ;}
			get{ return brandID ;}
		}
		public int BrandManufacturerID{
			set{ brandManufacturerID = value ;}
			get{ return brandManufacturerID ;}
		}
		public string BrandManufacturerName{
			set{ brandManufacturerName = value ;}
			get{ return brandManufacturerName ;}
		}
		public string BrandName{
			set{ brandName = value ;}
			get{ return brandName ;}
		}
		public string BrandDisplayName{
			set{ brandDisplayName = value ;}
			get{ return brandDisplayName ;}
		}
		public int BrandTypeID{
			set{ brandTypeID = value ;}
			get{ return brandTypeID ;}
		}
		public int BrandWeightID{
			set{ brandWeightID = value ;}
			get{ return brandWeightID ;}
		}
		public int BrandSpoolID{
			set{ brandSpoolID = value ;}
			get{ return brandSpoolID ;}
		}
		public string BrandDescription{
			set{ brandDescription = value ;}
			get{ return brandDescription ;}
		}
		public bool BrandIsIncluded{
			set{ brandIsIncluded = value ;}
			get{ return brandIsIncluded ;}
		}
		public bool BrandIsDeleted{
			set{ brandIsDeleted = value ;}
			get{ return brandIsDeleted ;}
		}
	}
}
