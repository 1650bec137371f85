/*
 * Holds one record made of an integer id, a name and a value, with no logic of its own. Callers
 * fill it through the public properties and read the same values back.
 */
using System.Security.Permissions;
using System.Data.OleDb;
using System.Windows.Forms;
using QuanoLix.easySuite.SystemDAO;

namespace QuanoLix.easySuite.SystemDAO
{
    public class FileName
    {
        #region Declarations

        /// <summary>
        /// The constructor assigns nothing, so a new instance has an id of 0 and a null name and
        /// value until the setters are called.
        /// </summary>
        private int fileNameID;
        private string fileNameName;
        private string fileNameValue;

        #endregion

        #region Setup Functions

        public FileName()
        {
        }

        #endregion

        #region Setters/Getters

        public int FileNameID
        {
            get
            {
                return fileNameID;
            }
            set
            {
                fileNameID = value;
            }
        }

        public string FileNameName
        {
            get
            {
                return fileNameName;
            }
            set
            {
                fileNameName = value;
            }
        }

        public string FileNameValue
        {
            get
            {
                return fileNameValue;
            }
            set
            {
                fileNameValue = value;
            }
        }

        #endregion

        #region Public Functions

        #endregion

        #region Non-Public Functions

        #endregion
    }
}
