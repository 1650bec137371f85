/*
 * Holds one favourite-thread row as plain get/set properties over private fields, with no other
 * logic. Each ID property is paired with a name property: one pair for the favourite, one for the
 * brand, one for the thread, one for the match brand and one for the match thread. A row number is
 * also kept. Nothing here checks that a name agrees with its ID; callers must set both.
 */
using System.Windows.Forms;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class FavoriteThread
	{
		private int favoriteThreadID;
		private int favoriteThreadRowNumber;
		private int favoriteThreadFavoriteID;
		private string favoriteThreadFavoriteName;
		private int favoriteThreadBrandID;
		private string favoriteThreadBrandName;
		private int favoriteThreadThreadID;
		private string favoriteThreadThreadName;
		/// <summary>
		/// The match brand and match thread fields form a second brand/thread pair, set separately
		/// from the brand and thread fields above.
		/// </summary>
		private int favoriteThreadMatchBrandID;
		private string favoriteThreadMatchBrandName;
		private int favoriteThreadMatchThreadID;
		private string favoriteThreadMatchThreadName;

		#region Constructors

		/// <summary>
		/// The empty constructor leaves every ID and the row number at 0 and every name null until
		/// they are set.
		/// </summary>
		public FavoriteThread()
		{
		}
		#endregion

		#region Getters/Setters

		public int FavoriteThreadID
		
		{
			get { return favoriteThreadID; }
			set { favoriteThreadID = value; }
		}
		public int FavoriteThreadRowNumber
		
		{
			get { return favoriteThreadRowNumber; }
			set { favoriteThreadRowNumber = value; }
		}
		public int FavoriteThreadFavoriteID
		
		{
			get { return favoriteThreadFavoriteID; }
			set { favoriteThreadFavoriteID = value; }
		}
		public string FavoriteThreadFavoriteName
		
		{
			get { return favoriteThreadFavoriteName; }
			set { favoriteThreadFavoriteName = value; }
		}
		public int FavoriteThreadBrandID
		
		{
			get { return favoriteThreadBrandID; }
			set { favoriteThreadBrandID = value; }
		}
		public string FavoriteThreadBrandName
		
		{
			get { return favoriteThreadBrandName; }
			set { favoriteThreadBrandName = value; }
		}
		public int FavoriteThreadThreadID
		
		{
			get { return favoriteThreadThreadID; }
			set { favoriteThreadThreadID = value; }
		}
		public string FavoriteThreadThreadName
		
		{
			get { return favoriteThreadThreadName; }
			set { favoriteThreadThreadName = value; }
		}
		public int FavoriteThreadMatchBrandID
		
		{
			get { return favoriteThreadMatchBrandID; }
			set { favoriteThreadMatchBrandID = value; }
		}
		public string FavoriteThreadMatchBrandName
		
		{
			get { return favoriteThreadMatchBrandName; }
			set { favoriteThreadMatchBrandName = value; }
		}
		public int FavoriteThreadMatchThreadID
		
		{
			get { return favoriteThreadMatchThreadID; }
			set { favoriteThreadMatchThreadID = value; }
		}
		public string FavoriteThreadMatchThreadName
		
		{
			get { return favoriteThreadMatchThreadName; }
			set { favoriteThreadMatchThreadName = value; }
		}


		#endregion

		#region Public Methods

		#endregion

	}
}
