/*
 * Holds one activation key format record as plain values: its own id, ids for pack type, pack and
 * key type, plus the activation key and confirmation code strings. The class does no loading or
 * checking of its own; callers fill it through the setters.
 */
namespace QuanoLix.easySuite.UpgradeDAO
{
	using System;
	
	using QuanoLix.easySuite.DALController;
	using QuanoLix.easySuite.IOFunctions;
	public class ActivationKeyFormat 
	{

		private int activationKeyFormatID;
		private int activationKeyFormatPackTypeID;
		private int activationKeyFormatPackID;
		private int activationKeyFormatKeyTypeID;
		/// <summary>
		/// Both strings stay null until set, while the integer ids default to zero, so a zero id
		/// cannot be told apart from one never assigned.
		/// </summary>
		private String activationKeyFormatActivationKey;
		private String activationKeyFormatConfirmationCode;
		
		public ActivationKeyFormat(){
		}
		
		public int ActivationKeyFormatID{
			set{ activationKeyFormatID = value ;}
			get{ return activationKeyFormatID ;}
		}
		public int ActivationKeyFormatPackTypeID{
			set{ activationKeyFormatPackTypeID = value ;}
			get{ return activationKeyFormatPackTypeID ;}
		}
		public int ActivationKeyFormatPackID{
			set{ activationKeyFormatPackID = value ;}
			get{ return activationKeyFormatPackID ;}
		}
		public int ActivationKeyFormatKeyTypeID{
			set{ activationKeyFormatKeyTypeID = value ;}
			get{ return activationKeyFormatKeyTypeID ;}
		}
		public string ActivationKeyFormatActivationKey{
			set{ activationKeyFormatActivationKey = value ;}
			get{ return activationKeyFormatActivationKey ;}
		}
		public string ActivationKeyFormatConfirmationCode{
			set{ activationKeyFormatConfirmationCode = value ;}
			get{ return activationKeyFormatConfirmationCode ;}
		}
	}

}
