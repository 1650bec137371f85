/*
 * Holds one user's contact and purchase details as plain get/set properties over private fields.
 * It has no checks, formatting or storage of its own.
 */
using QuanoLix.easySuite.Controllers.CommonFunctions;

namespace QuanoLix.easySuite.UpgradeDAO
{
    public class User
    {
        private string userName;
        private string userEmail;
        private string userCompany;
        private string userAddress;
        private string userCity;
        private string userState;
        private string userCountry;
        private string userPhone;
        /// <summary>
        /// Like the other strings, this is free text: no list of allowed values is checked.
        /// </summary>
        private string userPurchasedFrom;
        private bool userIsDeleted;

        /// <summary>
        /// All nine string fields stay null and UserIsDeleted stays false until a setter assigns
        /// them.
        /// </summary>
        public User()
        {

        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public string UserEmail
        {
            get { return userEmail; }
            set { userEmail = value; }
        }

        public string UserCompany
        {
            get { return userCompany; }
            set { userCompany = value; }
        }

        public string UserAddress
        {
            get { return userAddress; }
            set { userAddress = value; }
        }

        public string UserCity
        {
            get { return userCity; }
            set { userCity = value; }
        }

        public string UserState
        {
            get { return userState; }
            set { userState = value; }
        }

        public string UserCountry
        {
            get { return userCountry; }
            set { userCountry = value; }
        }

        public string UserPhone
        {
            get { return userPhone; }
            set { userPhone = value; }
        }

        public string UserPurchasedFrom
        {
            get { return userPurchasedFrom; }
            set { userPurchasedFrom = value; }
        }

        /// <summary>
        /// UserIsDeleted is only a stored flag here. Setting it to true does not remove or hide the
        /// user within this class; that depends on callers reading the flag.
        /// </summary>
        public bool UserIsDeleted
        {
            get { return userIsDeleted; }
            set { userIsDeleted = value; }
        }
    }
}
