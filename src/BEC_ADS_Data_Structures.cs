using BradeVel.BaseClasses.EditDriver.Interface;
using EditDriver;
using System;

namespace BradeVel.Drivers.BEC_ADS
{
	#region NESTED TYPES

	/// <summary>
	/// Contains the results of the InitDialog(). It defines whether the InitDialog() was completed successfully or not.
	/// </summary>
	public enum INIT_RET_VALUE
	{
		/// <summary>
		/// If the InitDialog() was not successful, the InitResults class is intialized with this value
		/// </summary>
		DLG_INIT_FAILED = -1,

		/// <summary>
		/// If the InitDialog() was successful, the InitResults class is intialized with this value
		/// by default. When other non-default constructors are used, the InitResults_.DialogInitValue
		/// could be assigned with other values. In this case, DialogInitValue's value could be another
		/// one of the listed values.
		/// </summary>
		DLG_INIT_VALID = 0,

		/// <summary>
		/// If the InitDialog() process was valid, but no dialog is to be shown at all.
		/// </summary>
		DLG_INIT_VALID_NO_DLG = 2
	}
	/// <summary>
	/// Options that the genie user can select while editing the device configuration window 
	/// This value is initialized to different values based on what type of pop up box is displayed 
	/// <para><b>eUSER_OPTION_NONE</b>: Default value</para>
	/// <para><b>eUSER_OPTION_YES</b>: User selected Yes option in case of PopupType.YES_NO and PopupType.YES_NO_CANCEL</para>
	/// <para><b>eUSER_OPTION_YESTOALL</b>: User selected yes to all option of PopupType.YES_NO_ALL</para>
	/// <para><b>eUSER_OPTION_NO</b>: User selected NO option in case of PopupType.YES_NO</para>
	/// <para><b>eUSER_OPTION_NOTOALL</b>: User selected NO option in case of PopupType.YES_NO_ALL</para>
	/// <para><b>eUSER_OPTION_SILENT</b>: No option was displayed to the user in such case the options are blocked silently</para>
	/// </summary>
	public enum eBEC_ADS_UserOptions
	{
		/// <summary>
		/// No option was selected by user.
		/// </summary>
		eUSER_OPTION_NONE = 0,
		/// <summary>
		/// Option yes was selected by user
		/// </summary>
		eUSER_OPTION_YES = 6,
		/// <summary>
		/// Option yes to all was selected by user
		/// </summary>
		eUSER_OPTION_YESTOALL = 1,
		/// <summary>
		/// Option no was selected by user
		/// </summary>
		eUSER_OPTION_NO = 7,
		/// <summary>
		/// Option no to all was selected by user
		/// </summary>
		eUSER_OPTION_NOTOALL = 2,
		/// <summary>
		/// None of the option no to all or yes was displayed in such case the option is selected silently.
		/// </summary>
		eUSER_OPTION_SILENT = 3
	}

    /// <summary>
    /// Enum for the type of icons to be set on the Tree Node
    /// </summary>
    public enum eIconIndex
    {
        /// <summary>Varibale Icon</summary>
        eICON_Var = 0,
        /// <summary>Array Icon</summary>
        eICON_Array,
        /// <summary>Struct Icon</summary>
        eICON_Struct
    }

    #region System Definition..

    /// <summary>
    ///  CODESYS PLC DATATYPES
    /// </summary>
    public enum BEC_ADS_DATATYPES
	{
		/// <summary>
		/// DataType : Invalid
		/// </summary>
		DT_INVALID = 0,
		/// <summary>
		/// DataType : BOOL
		/// </summary>
		DT_BOOL = 1,
		/// <summary>
		/// DataType : Byte
		/// </summary>
		DT_BYTE = 2,
        /// <summary>
        /// DataType : Word
        /// </summary>
        DT_WORD = 3,
        /// <summary>
        /// DataType : Doubleword
        /// </summary>
        DT_DWORD = 4,
        /// <summary>
        /// DataType : Longword
        /// </summary>
        DT_LWORD = 5,
        /// <summary>
        /// DataType : SINT
        /// </summary>
        DT_SINT = 6,
        /// <summary>
        /// DataType : INT
        /// </summary>
        DT_INT = 7,
        /// <summary>
        /// DataType : DINT
        /// </summary>
        DT_DINT = 8,
        /// <summary>
        /// DataType : LINT
        /// </summary>
        DT_LINT = 9,
        /// <summary>
        /// DataType : USINT
        /// </summary>
        DT_USINT = 10,
        /// <summary>
        /// DataType : UINT
        /// </summary>
        DT_UINT = 11,
        /// <summary>
        /// DataType : UDINT
        /// </summary>
        DT_UDINT = 12,
        /// <summary>
        /// DataType : ULINT
        /// </summary>
        DT_ULNT = 13,
        /// <summary>
        /// DataType : REAL
        /// </summary>
        DT_REAL = 14,
        /// <summary>
        /// DataType : LREAL
        /// </summary>
        DT_LREAL = 15,
        /// <summary>
        /// DataType : TIME
        /// </summary>
        DT_TIME = 16,
        /// <summary>
        /// DataType : DATE
        /// </summary>
        DT_DATE = 17,
        /// <summary>
        /// DataType : TIME_OF_DAY
        /// </summary>
        DT_TIME_OF_DAY = 18,
        /// <summary>
        /// DataType : TOD
        /// </summary>
        DT_TOD = 19,
        /// <summary>
        /// DataType : DATE_AND_TIME
        /// </summary>
        DT_DATE_AND_TIME = 20,
        /// <summary>
        /// DataType : DT
        /// </summary>
        DT_DT = 21,
        /// <summary>
        /// DataType : STRING
        /// </summary>
        DT_STRING = 22,
        /// <summary>
        /// DataType : POINTER
        /// </summary>
        DT_POINTER = 23,
        /// <summary>
        /// DataType : ENUM
        /// </summary>
        DT_ENUM = 24,
        /// <summary>
        /// DataType : ARRAY
        /// </summary>
        DT_ARRAY = 25,
        /// <summary>
        /// DataType : Predefined USER DEFINED DataType
        /// </summary>
        DT_UDEF = 26,
        /// <summary>
        /// DataType : Predefined DataType
        /// </summary>
		DT_ALIAS = 27,
		/// <summary>
		/// DataType : UNKNOWN DT_UNKNOWN is the last value   in PREDEFINED CODESYS DATATYPES
		/// </summary>
		DT_UNKNOWN = 28
	}

    /// <summary>
    /// Enum for the type of element defined in the PLC
    /// </summary>
    public enum ELEMENT_TYPE
    {
        /// <summary>
        /// Data Type Illegal
        /// </summary>
        DATA_TYPE_ILLEGAL = 0,
        /// <summary>
        /// Data Type Predefined : PLC DataTypes
        /// </summary>
        DATA_TYPE_PREDEFINED,
        /// <summary>
        /// Data Type Array
        /// </summary>
        DATA_TYPE_ARRAY,
        /// <summary>
        /// Data Type User Defined
        /// </summary>
        DATA_TYPE_UDEF,
        /// <summary>
        /// Data Type Alias
        /// </summary>
        DATA_TYPE_ALIAS
    }

    /// <summary>
    /// PLC VARIANT Definition for different variants of PLC
    /// </summary>
    public enum BEC_ADS_PLC_MODEL
	{
		/// <summary>
		/// PLC VARIANT : Bus Terminal
		/// </summary>
		MODEL_BEC_ADS_BUSTERMINAL = 0,
		/// <summary>
		/// PLC VARIANT : IPC
		/// </summary>
		MODEL_BEC_ADS_IPC,
		/// <summary>
		/// PLC VARIANT : MAX
		/// </summary>
		MODEL_BEC_ADS_IPC_MAX = 32,
		/// <summary>
		/// PLC VARIANT : UNKNOWN
		/// </summary>
		MODEL_UNKNOWN,
		/// <summary>
		/// PLC VARIANT : MODEL_BEC_ADS_TAG
		/// </summary>
		MODEL_BEC_ADS_TAG = 64,
		/// <summary>
		/// PLC VARIANT : MODEL_BEC_ADS_TAG_MAX
		/// </summary>
		MODEL_BEC_ADS_TAG_MAX = 95,
		/// <summary>
		/// PLC VARIANT : UNKNOWN_TAG
		/// </summary>
		MODEL_UNKNOWN_TAG
	}

    #endregion

    #endregion NESTED TYPES
}
