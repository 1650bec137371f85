/*
 * Holds one inventory thread entry as plain get and set properties, with no checks. Inventory,
 * brand and thread each appear as an int id next to a string name, and nothing here keeps a name
 * in step with its id.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
   public class InventoryThread
   {
      private int inventoryThreadID;
      public int InventoryThreadID
      {
         get { return inventoryThreadID; }
         set { inventoryThreadID = value; }
      }

      /// <summary>
      /// The row number is an int kept apart from the entry's own id, and nothing here ties it to a
      /// position in any table.
      /// </summary>
      private int inventoryThreadRowNumber;
      public int InventoryThreadRowNumber
      {
         get { return inventoryThreadRowNumber; }
         set { inventoryThreadRowNumber = value; }
      }

      /// <summary>
      /// Unset int properties read as 0 and unset strings read as null, so a fresh instance carries
      /// no links.
      /// </summary>
      private int inventoryThreadInventoryID;
      public int InventoryThreadInventoryID
      {
         get { return inventoryThreadInventoryID; }
         set { inventoryThreadInventoryID = value; }
      }

      private string inventoryThreadInventoryName;
      public string InventoryThreadInventoryName
      {
         get { return inventoryThreadInventoryName; }
         set { inventoryThreadInventoryName = value; }
      }

      private int inventoryThreadBrandID;
      public int InventoryThreadBrandID
      {
         get { return inventoryThreadBrandID; }
         set { inventoryThreadBrandID = value; }
      }

      private string inventoryThreadBrandName;
      public string InventoryThreadBrandName
      {
         get { return inventoryThreadBrandName; }
         set { inventoryThreadBrandName = value; }
      }

      private int inventoryThreadThreadID;
      public int InventoryThreadThreadID
      {
         get { return inventoryThreadThreadID; }
         set { inventoryThreadThreadID = value; }
      }

      private string inventoryThreadThreadName;
      public string InventoryThreadThreadName
      {
         get { return inventoryThreadThreadName; }
         set { inventoryThreadThreadName = value; }
      }

      /// <summary>
      /// Amount is kept as text, so no numeric range or format is checked when it is set.
      /// </summary>
      private string inventoryThreadAmount;
      public string InventoryThreadAmount
      {
         get { return inventoryThreadAmount; }
         set { inventoryThreadAmount = value; }
      }

      private string inventoryThreadLocation;
      public string InventoryThreadLocation
      {
         get { return inventoryThreadLocation; }
         set { inventoryThreadLocation = value; }
      }

      private string inventoryThreadNotes;
      public string InventoryThreadNotes
      {
         get { return inventoryThreadNotes; }
         set { inventoryThreadNotes = value; }
      }
   }
}
