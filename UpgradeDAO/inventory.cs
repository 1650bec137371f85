/*
 * Holds one inventory entry as plain properties, with no checks. Each property only stores and
 * returns its backing field. They match the seven stored columns that Inventories reads, and there
 * is no deletion flag.
 */
using System;

namespace QuanoLix.easySuite.UpgradeDAO
{
   public class Inventory
   {
      /// <summary>
      /// Reads as 0 until set.
      /// </summary>
      private int inventoryID;
      public int InventoryID
      {
         get { return inventoryID; }
         set { inventoryID = value; }
      }

      private string inventoryName;
      public string InventoryName
      {
         get { return inventoryName; }
         set { inventoryName = value; }
      }

      private string inventoryImageFileName;
      public string InventoryImageFileName
      {
         get { return inventoryImageFileName; }
         set { inventoryImageFileName = value; }
      }

      private string inventoryEmbeddedImage;
      public string InventoryEmbeddedImage
      {
         get { return inventoryEmbeddedImage; }
         set { inventoryEmbeddedImage = value; }
      }

      /// <summary>
      /// DateTime is a value type, so an unset entry reads as DateTime.MinValue rather than null.
      /// </summary>
      private DateTime inventoryLastUpdated;
      public DateTime InventoryLastUpdated
      {
         get { return inventoryLastUpdated; }
         set { inventoryLastUpdated = value; }
      }

      private string inventoryNotes;
      public string InventoryNotes
      {
         get { return inventoryNotes; }
         set { inventoryNotes = value; }
      }

      private string inventorySort;
      public string InventorySort
      {
         get { return inventorySort; }
         set { inventorySort = value; }
      }
   }
}
