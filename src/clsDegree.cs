/*
 * Holds symbol metadata and moves it in and out of a byte buffer: an array type with up to three
 * dimensions, a named sub-item with data type, bit size and bit offset, and a symbol variable that
 * adds a group id. Each Load and Save shares a cursor passed by ref. Load reads fields in the same
 * order Save writes them, and both advance the cursor by the bytes handled. SizeOf reports the
 * byte count a record takes. The rest is two comparers that order objects by their ToString text,
 * a name-and-index pair, and an error record that builds one message from its parts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BradeVel.Drivers.BEC_ADS;

namespace BradeVel.Drivers.BEC_ADS
{
    /// <summary>
    /// Describes an array type as a base type id plus up to three dimension records, of which only
    /// the first Dimension are used by every member.
    /// </summary>
    public class SubTypeArray
    {
        private uint m_BaseTypeID;
        private ushort m_NoOfDim;
        /// <summary>
        /// All three dimension objects are created up front, so Load, Save, Compare and
        /// NameWithArray can use them without null checks whatever Dimension is.
        /// </summary>
        private ArrayDim m_Dim0 = new ArrayDim();
        private ArrayDim m_Dim1 = new ArrayDim();
        private ArrayDim m_Dim2 = new ArrayDim();
        private string m_BaseTypeName = string.Empty;

        public uint BaseType
        {
            get { return m_BaseTypeID; }
            set { m_BaseTypeID = value; }
        }

        public ushort Dimension
        {
            get { return m_NoOfDim; }
            set { m_NoOfDim = value; }
        }

        public ArrayDim Dim0Info
        {
            get { return m_Dim0; }
            set { m_Dim0 = value; }
        }

        public ArrayDim Dim1Info
        {
            get { return m_Dim1; }
            set { m_Dim1 = value; }
        }

        public ArrayDim Dim2Info
        {
            get { return m_Dim2; }
            set { m_Dim2 = value; }
        }

        public string BaseTypeName
        {
            get { return m_BaseTypeName; }
            set { m_BaseTypeName = value; }
        }

        /// <summary>
        /// Builds the text from the used dimensions, separated by commas; with Dimension 2 it gives
        /// "ARRAY[" + Dim0 text + "," + Dim1 text + "]", and with Dimension 0 it gives "ARRAY[]".
        /// </summary>
        public string NameWithArray
        {
            get
            {
                string str = "ARRAY";
                str += "[";
                if (Dimension > 0)
                {
                    str += m_Dim0.ToString();
                }
                if (Dimension > 1)
                {
                    str += "," + m_Dim1.ToString();
                }
                if (Dimension > 2)
                {
                    str += "," + m_Dim2.ToString();
                }
                str += "]";
                return (str);
            }

        }

        public override string ToString()
        {
            return NameWithArray;
        }

        /// <summary>
        /// Counts 4 bytes for the uint base type id, plus Dim0's size multiplied by the number of
        /// dimensions. For example, Dimension 2 gives 4 + 2 × Dim0.SizeOf(), so every dimension is
        /// counted at Dim0's size.
        /// </summary>
        public virtual uint SizeOf()
        {
            return (uint)(System.Runtime.InteropServices.Marshal.SizeOf(m_BaseTypeID) + m_Dim0.SizeOf() * m_NoOfDim);
        }

        /// <summary>
        /// Multiplies the element counts of the used dimensions; for example, counts 2, 3 and 4
        /// give 24. A Dimension of 0 or above 3 falls through and returns 0.
        /// </summary>
        public uint GetArrayCount()
        {
            switch (Dimension)
            {
                case 1:
                    return m_Dim0.GetElementCount();
                case 2:
                    return (m_Dim0.GetElementCount() * m_Dim1.GetElementCount());
                case 3:
                    return (m_Dim0.GetElementCount() * m_Dim1.GetElementCount() * m_Dim2.GetElementCount());
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Matches only when base type id, dimension count and both bounds of each used dimension
        /// are equal. The base type name is not compared, and each check runs only while the result
        /// is still true.
        /// </summary>
        public bool Compare(SubTypeArray cDest)
        {
            bool bRes = (BaseType == cDest.BaseType && Dimension == cDest.Dimension);
            if (bRes && Dimension > 2)
            {
                bRes &= (m_Dim2.LowerBound == cDest.Dim2Info.LowerBound && m_Dim2.UpperBound == cDest.Dim2Info.UpperBound);
            }
            if (bRes && Dimension > 1)
            {
                bRes &= (m_Dim1.LowerBound == cDest.Dim1Info.LowerBound && m_Dim1.UpperBound == cDest.Dim1Info.UpperBound);
            }
            if (bRes && Dimension > 0)
            {
                bRes &= (m_Dim0.LowerBound == cDest.Dim0Info.LowerBound && m_Dim0.UpperBound == cDest.Dim0Info.UpperBound);
            }


            return bRes;
        }

        /// <summary>
        /// Dimension is not read from the buffer, so it must be set before calling; it decides how
        /// many dimension records follow the 4-byte base type id.
        /// </summary>
        public virtual void Load(ref int curPos, byte[] symDataBytes)
        {
            // Base Type
            BaseType = BitConverter.ToUInt32(symDataBytes, curPos);
            // BitConverter uses the machine's byte order, so the buffer must have been written on
            // a machine with the same endianness.
            curPos += System.Runtime.InteropServices.Marshal.SizeOf(BaseType);
            if (Dimension > 0)
            {
                m_Dim0.Load(ref curPos, symDataBytes);
            }
            if (Dimension > 1)
            {
                m_Dim1.Load(ref curPos, symDataBytes);
            }
            if (Dimension > 2)
            {
                m_Dim2.Load(ref curPos, symDataBytes);
            }
        }

        /// <summary>
        /// Writes the same layout Load reads. The caller must size the buffer beforehand, since
        /// CopyTo throws if fewer bytes remain than are being written.
        /// </summary>
        public virtual void Save(ref int curPos, ref byte[] symDataBytes)
        {
            // Base Type
            byte[] bytes = BitConverter.GetBytes(BaseType);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
            if (Dimension > 0)
            {
                m_Dim0.Save(ref curPos, ref symDataBytes);
            }
            if (Dimension > 1)
            {
                m_Dim1.Save(ref curPos, ref symDataBytes);
            }
            if (Dimension > 2)
            {
                m_Dim2.Save(ref curPos, ref symDataBytes);
            }
        }
    }

    /// <summary>
    /// A named field of a structure, with its data type id and its bit size and bit offset; it is
    /// written to the buffer as the name string followed by three uints.
    /// </summary>
    public class CSubItem
    {
        protected string m_Name = string.Empty;
        private uint m_DataType;
        private uint m_BitSize;
        private uint m_BitOffset;
        /// <summary>
        /// This public field is only written through DataTypeInfo; Load, Save, SizeOf and Compare
        /// never touch it.
        /// </summary>
        public string m_DataTypeName = string.Empty;

        public string Name
        {
            get { return m_Name; }
            set { if (m_Name.Length <= (int)Version4Def.BEC_ADS_STR_LEN_40) m_Name = value; }
        }

        public uint DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        public uint BitSize
        {
            get { return m_BitSize; }
            set { m_BitSize = value; }
        }

        public uint BitOffset
        {
            get { return m_BitOffset; }
            set { m_BitOffset = value; }
        }

        public string DataTypeInfo
        {
            set { m_DataTypeName = value; }
        }

        /// <summary>
        /// Adds the encoded string length DriverStorage reports for the name to 12 bytes for the
        /// three 4-byte uints; this must equal what Save writes for a buffer sized from it.
        /// </summary>
        public virtual uint SizeOf()
        {
            return (uint)(DriverStorage.GetStringWriteLength(Name.Length) +
                            System.Runtime.InteropServices.Marshal.SizeOf(m_DataType) +
                            System.Runtime.InteropServices.Marshal.SizeOf(m_BitSize) +
                            System.Runtime.InteropServices.Marshal.SizeOf(m_BitOffset));
        }

        /// <summary>
        /// Names are not compared, so two items with different names but equal type, size and
        /// offset count as equal.
        /// </summary>
        public bool Compare(CSubItem cDest)
        {
            return (BitSize == cDest.BitSize && DataType == cDest.DataType && BitOffset == cDest.BitOffset);
        }

        public virtual void Load(ref int curPos, byte[] symDataBytes)
        {
            // The name is read straight into the field, so the Name setter's length check does not
            // apply to loaded names.
            DriverStorage.ReadString(out m_Name, ref curPos, ref symDataBytes);
            DataType = BitConverter.ToUInt32(symDataBytes, curPos);
            curPos += System.Runtime.InteropServices.Marshal.SizeOf(DataType);
            BitSize = BitConverter.ToUInt32(symDataBytes, curPos);
            curPos += System.Runtime.InteropServices.Marshal.SizeOf(BitSize);
            BitOffset = BitConverter.ToUInt32(symDataBytes, curPos);
            curPos += System.Runtime.InteropServices.Marshal.SizeOf(BitOffset);
        }

        public virtual void Save(ref int curPos, ref byte[] symDataBytes)
        {
            DriverStorage.WriteString(Name, ref curPos, ref symDataBytes);
            byte[] bytes = BitConverter.GetBytes(DataType);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
            bytes = BitConverter.GetBytes(BitSize);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
            bytes = BitConverter.GetBytes(BitOffset);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
        }
    }

    /// <summary>
    /// Adds a group id, stored after all the base item's fields.
    /// </summary>
    public class CSymbolVariable : CSubItem
    {
        private uint m_GroupId;

        public uint GroupID
        {
            get { return m_GroupId; }
            set { m_GroupId = value; }
        }

        /// <summary>
        /// The base item's size plus 4 bytes for the group id.
        /// </summary>
        public override uint SizeOf()
        {
            return (uint)(base.SizeOf() + System.Runtime.InteropServices.Marshal.SizeOf(m_GroupId));
        }

        public override void Load(ref int curPos, byte[] symDataBytes)
        {

            // The base fields must come first, because Save writes them before the group id and
            // the cursor must line up.
            base.Load(ref curPos, symDataBytes);
            //OI_GROUP 
            GroupID = BitConverter.ToUInt32(symDataBytes, curPos);
            curPos += System.Runtime.InteropServices.Marshal.SizeOf(GroupID);
        }

        public override void Save(ref int curPos, ref byte[] symDataBytes)
        {
            base.Save(ref curPos, ref symDataBytes);
            //OI_GROUP 
            byte[] bytes = BitConverter.GetBytes(GroupID);
            bytes.CopyTo(symDataBytes, curPos);
            curPos += bytes.Length;
        }
    }

    /// <summary>
    /// Orders any two objects by their ToString text with the current culture's case-sensitive
    /// comparison; a null argument throws on the ToString call.
    /// </summary>
    public class CompareClass : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(object x, object y)
        {
            // The explicit interface member forwards to a new instance's public Compare, so both
            // paths give the same result.
            return (new CompareClass()).Compare(x, y);
        }

        public int Compare(object x, object y)
        {
            return (string.Compare(x.ToString(), y.ToString()));
        }
    }

    public class UpperCompare : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(object x, object y)
        {
            return (new UpperCompare()).Compare(x, y);
        }

        /// <summary>
        /// Unlike CompareClass, this ignores case.
        /// </summary>
        public int Compare(object x, object y)
        {
            return (string.Compare(x.ToString(), y.ToString(), true));
        }
    }

    /// <summary>
    /// Pairs a text name with an integer index; ToString returns only the name, so anything that
    /// shows the object as text shows the name and keeps the index hidden.
    /// </summary>
    public class ListBoxItem
    {
        private string m_strName;
        private int m_Index;

        public ListBoxItem()
        {

        }

        public ListBoxItem(string name, int index)
        {
            Name = name;
            Index = index;
        }

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Collects an error message with an optional symbol name and data type. Each part defaults to
    /// empty so ErrorMessage can test for it.
    /// </summary>
    public class CErrorInfo
    {
        private string m_ErrorMsg = string.Empty;
        private string m_SymbolName = string.Empty;
        private string m_DataType = string.Empty;

        public string ErrorMsg
        {
            set { m_ErrorMsg = value; }
            get { return m_ErrorMsg; }
        }

        public string ErrSymbolName
        {
            set { m_SymbolName = value; }
            get { return m_SymbolName; }
        }

        public string ErrDataType
        {
            set
            {
                m_DataType = value;
            }
            get
            {
                return m_DataType;
            }
        }

        /// <summary>
        /// Appends each non-empty part in a fixed order; message "Bad size", symbol "X" and an
        /// empty data type give "Bad size [SYMBOL: X]".
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string strMsg = m_ErrorMsg;
                if (string.Empty != ErrSymbolName)
                {
                    strMsg += " [SYMBOL: " + ErrSymbolName + "]";
                }
                if (string.Empty != ErrDataType)
                {
                    strMsg += " [DATATYPE: " + ErrDataType + "]";
                }
                return (strMsg);
            }
        }
    }

}
