/*
 * Holds one favourite's ID, name, image file name, embedded image, last-updated time, notes and
 * sort value as plain get/set properties over private fields, with no other logic. The property
 * names match the FAVORITE columns that Favorites reads and writes, except that no property holds
 * the deleted flag.
 */
using System;
using System.Windows.Forms;

namespace QuanoLix.easySuite.UpgradeDAO
{
	public class Favorite
	{
		private int favoriteID;
		private string favoriteName;
		private string favoriteImageFileName;
		private string favoriteEmbeddedImage;
		private DateTime favoriteLastUpdated;
		private string favoriteNotes;
		private string favoriteSort;

		#region Constructors

		/// <summary>
		/// The empty constructor leaves the ID at 0, every string null and the date at
		/// DateTime.MinValue, so callers must set each property they rely on.
		/// </summary>
		public Favorite()
		{
		}
		#endregion

		#region Getters/Setters

		public int FavoriteID
		
		{
			get { return favoriteID; }
			set { favoriteID = value; }
		}
		public string FavoriteName
		
		{
			get { return favoriteName; }
			set { favoriteName = value; }
		}
		public string FavoriteImageFileName
		
		{
			get { return favoriteImageFileName; }
			set { favoriteImageFileName = value; }
		}
		public string FavoriteEmbeddedImage
		
		{
			get { return favoriteEmbeddedImage; }
			set { favoriteEmbeddedImage = value; }
		}
		public DateTime FavoriteLastUpdated 
		
		{
			get { return favoriteLastUpdated; }
			set { favoriteLastUpdated = value; }
		}
		public string FavoriteNotes 
		
		{
			get { return favoriteNotes; }
			set { favoriteNotes = value; }
		}
		public string FavoriteSort 
		{
			get { return favoriteSort; }
			set { favoriteSort = value; }
		}
		#endregion

		#region Public Methods

		#endregion

	}
}
