/*
 * Maps IEC type names and BEC_ADS_DATATYPES values onto the shared TypeID codes, and adds this
 * driver's validation rules on top of the base tag-data classes. BEC_ADS_TagDataType resolves type
 * names, says which basic and user-defined base types are accepted, checks data-type names, and
 * creates the driver's structure, array, subrange and tag-info objects. Each factory passes on its
 * own IsUseUnicodeString, so every object it creates uses the same name-checking mode. The
 * structure, array and subrange subclasses report problems as numeric codes, with 0 meaning valid,
 * or as a true/false answer for supported ranges.
 */
using System;
using System.Collections;
using BradeVel.BaseClasses.EditDriver.Def;
using BradeVel.BaseClasses.EditDriver.TagData;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
  /// <summary>
  /// Holds four lists that start empty; the fields are public, so callers fill and read them
  /// directly or through GetData.
  /// </summary>
  public class TPY_Data
  {
    #region Field
    public ArrayList				DataTypeList;				//タイプ
		public ArrayList				TagList;						//タグ
		public ArrayList				ScopeList;					//スコープ
		public ArrayList				AddressInfoList;		//アドレス情報
    #endregion

    #region public Method
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TPY_Data()
    {
      this.DataTypeList = new ArrayList();
      this.TagList = new ArrayList();
      this.ScopeList = new ArrayList();
      this.AddressInfoList = new ArrayList();
    }

    /// <summary>
    /// 保持している各リストをまとめて得るメソッド
    /// </summary>
    /// <param name="dataTypeList">Type格納先List</param>
    /// <param name="tagList">Tag格納先List</param>
    /// <param name="scopeList">Scope格納先List</param>
    /// <param name="addressInfoList">Addresse格納先List</param>
    public void GetData(	out ArrayList	dataTypeList, 
													out ArrayList	tagList,
													out ArrayList	scopeList,
													out ArrayList	addressInfoList )
    {
      // The out parameters receive the same list objects held by this instance, not copies, so
      // adding to the returned tagList also adds to this.TagList.
      dataTypeList = this.DataTypeList;
      tagList = this.TagList;
      scopeList = this.ScopeList;
      addressInfoList = this.AddressInfoList;
    }
		#endregion

  }

  public class BEC_ADS_TagDataType : TagDataType
  {
    /// <summary>
    /// Hides the base Type and reads the stored uint _Type as a TypeID; the setter casts back, so
    /// setting TypeID.STRUCT stores its numeric value in _Type.
    /// </summary>
    public new TypeID Type
    {
      get{return (TypeID)this._Type;}
      set{this._Type = (uint)value;}
    }

    /// <summary>
    /// Matches only exact, case-sensitive basic type names, so "bool" gives ILLGAL. Plain "BOOL"
    /// follows BitBool (true gives BIT, false gives BOOL), while "BOOL1" and "BOOL8" give BIT and
    /// BOOL whatever BitBool is. "TIME_OF_DAY"/"TOD" and "DATE_AND_TIME"/"DT" are pairs that give
    /// the same ID.
    /// </summary>
    static public TypeID GetBaseDataTypeID( string typename, bool BitBool )
    {
      switch( typename )
      {
          case "BOOL":
              if (BitBool)
                  return TypeID.BIT;
              return TypeID.BOOL;
          case "BOOL1":
              return TypeID.BIT;
          case "BOOL8":
              return TypeID.BOOL;
          case "BYTE":
              return TypeID.BYTE;
          case "SINT":
              return TypeID.INT8;
          case "INT":
              return TypeID.INT16;
          case "DINT":
              return TypeID.INT32;
          case "LINT":
              return TypeID.INT64;
          case "USINT":
              return TypeID.UINT8;
          case "UINT":
              return TypeID.UINT16;
          case "UDINT":
              return TypeID.UINT32;
          case "ULINT":
              return TypeID.UINT64;
          case "WORD":
              return TypeID.WORD;
          case "LWORD":
              return TypeID.LWORD;
          case "DWORD":
              return TypeID.DWORD;
          case "REAL":
              return TypeID.FLOAT;
          case "LREAL":
              return TypeID.DOUBLE;
          case "TIME":
              return TypeID.TIME;
          case "LTIME":
              return TypeID.LTIME;
          case "TIME_OF_DAY":
          case "TOD":
              return TypeID.TOD;
          case "DATE":
              return TypeID.DATE;
          case "DATE_AND_TIME":
          case "DT":
              return TypeID.DT;
      }
      return TypeID.ILLGAL;
    }

    /// <summary>
    /// Covers only the seven derived kinds, without regard to case through ToUpper, so "Struct"
    /// gives STRUCT; a basic name such as "INT" gives ILLGAL, and a null name throws
    /// NullReferenceException from ToUpper.
    /// </summary>
    public TypeID GetTypeIdFromString( string TypeName )
    {
      switch(TypeName.ToUpper())
      {
        case "STRING":
          return TypeID.STRING;
        case "SUBRANGE":
          return TypeID.SUBRANGE;
        case "ALIAS":
          return TypeID.ALIAS;
        case "ENUM":
          return TypeID.ENUM;
        case "POINTER":
          return TypeID.POINTER;
        case "ARRAY":
          return TypeID.ARRAY;
        case "STRUCT":
          return TypeID.STRUCT;
      }
      return TypeID.ILLGAL;
    }

    /// <summary>
    /// DT_BOOL gives BIT, never BOOL, unlike the name-based lookups where BitBool decides. DT_UDEF
    /// gives STRUCT, and any value not listed falls through to ILLGAL.
    /// </summary>
    static public TypeID GetTypeID( BEC_ADS_DATATYPES DataType )
    {
      switch( DataType )
      {
        case BEC_ADS_DATATYPES.DT_BOOL://ブール形
          return TypeID.BIT;

        case BEC_ADS_DATATYPES.DT_BYTE://バイト形
          return TypeID.BYTE;
        case BEC_ADS_DATATYPES.DT_WORD://ワード形
          return TypeID.WORD;
        case BEC_ADS_DATATYPES.DT_DWORD://ダブルワード形
          return TypeID.DWORD;
        case BEC_ADS_DATATYPES.DT_LWORD://ロングワード形（64bit）
          return TypeID.LWORD;

        case BEC_ADS_DATATYPES.DT_SINT://符号付拡張短整数形
          return TypeID.INT8;
        case BEC_ADS_DATATYPES.DT_INT://符号付拡張整数形
          return TypeID.INT16;
        case BEC_ADS_DATATYPES.DT_DINT://符号付拡張倍長整数形
          return TypeID.INT32;
        case BEC_ADS_DATATYPES.DT_LINT://符号付拡張倍長整数形（64bit）
          return TypeID.INT64;

        case BEC_ADS_DATATYPES.DT_USINT:
          return TypeID.UINT8;
        case BEC_ADS_DATATYPES.DT_UINT://符号無整数形
          return TypeID.UINT16;
        case BEC_ADS_DATATYPES.DT_UDINT://符号無倍長整数形
          return TypeID.UINT32;
        case BEC_ADS_DATATYPES.DT_ULNT://符号無倍長整数形（64bit）
          return TypeID.UINT64;

        case BEC_ADS_DATATYPES.DT_REAL://（IEEE754に準拠した）32bit実数
          return TypeID.FLOAT;
        case BEC_ADS_DATATYPES.DT_LREAL://（IEEE754に準拠した）64bit実数
          return TypeID.DOUBLE;

        case BEC_ADS_DATATYPES.DT_TIME://時間形
          return TypeID.TIME;
        case BEC_ADS_DATATYPES.DT_DATE://日形（1970.01.01〜2099.12.31）
          return TypeID.DATE;
        case BEC_ADS_DATATYPES.DT_TIME_OF_DAY://時刻形（１日毎クリアの時間型）
        case BEC_ADS_DATATYPES.DT_TOD:
          return TypeID.TOD;
        case BEC_ADS_DATATYPES.DT_DATE_AND_TIME://日時形（DATE形とTOD形）
        case BEC_ADS_DATATYPES.DT_DT:
          return TypeID.DT;

        case BEC_ADS_DATATYPES.DT_STRING://文字列形
          return TypeID.STRING;

        case BEC_ADS_DATATYPES.DT_POINTER://ポインタ形
          return TypeID.POINTER;

        case BEC_ADS_DATATYPES.DT_ENUM://列挙形
          return  TypeID.ENUM;
        case BEC_ADS_DATATYPES.DT_ARRAY://配列形
          return TypeID.ARRAY;
        case BEC_ADS_DATATYPES.DT_UDEF://構造型
          return TypeID.STRUCT;
      }
      return TypeID.ILLGAL;
    }

    /// <summary>
    /// Joins the derived kinds and the basic names in one lookup without regard to case, with
    /// BitBool deciding plain "BOOL" as in GetBaseDataTypeID. Here "TIME_OF_DAY" is listed but
    /// "TOD" is not, so "tod" gives ILLGAL while "dt" gives DT.
    /// </summary>
    static public TypeID GetComplexTypeIdFromString( string TypeName, bool BitBool )
    {
      switch(TypeName.ToUpper())
      {
        case "STRING":
          return TypeID.STRING;
        case "SUBRANGE":
          return TypeID.SUBRANGE;
        case "ALIAS":
          return TypeID.ALIAS;
        case "ENUM":
          return TypeID.ENUM;
        case "POINTER":
          return TypeID.POINTER;
        case "ARRAY":
          return TypeID.ARRAY;
        case "STRUCT":
          return TypeID.STRUCT;
              
              //ベース機器もここに記述して同じようにせざるを得ないのが
              //そこが嫌だが似て非なる物だからそうせざるを得ない。
        case "BOOL":
              if (BitBool)
                  return TypeID.BIT;
              return TypeID.BOOL;
        case "BOOL1":
              return TypeID.BIT;
        case "BOOL8":
              return TypeID.BOOL;
        case "BYTE":
              return TypeID.BYTE;
        case "SINT":
              return TypeID.INT8;
        case "USINT":
              return TypeID.UINT8;
        case "WORD":
              return TypeID.WORD;
        case "INT":
              return TypeID.INT16;
        case "UINT":
              return TypeID.UINT16;
        case "DWORD":
              return TypeID.DWORD;
        case "DINT":
              return TypeID.INT32;
        case "UDINT":
              return TypeID.UINT32;
        case "REAL":
              return TypeID.FLOAT;
        case "TIME":
              return TypeID.TIME;
        case "TIME_OF_DAY":
          return TypeID.TOD;
        case "DATE":
              return TypeID.DATE;
        case "DATE_AND_TIME":
          return TypeID.DT;
        case "DT":
              return TypeID.DT;
        case "LREAL":
              return TypeID.DOUBLE;
        case "LINT":
              return TypeID.INT64;
        case "ULINT":
              return TypeID.UINT64;
        case "LTIME":
              return TypeID.LTIME;
        case "LWORD":
              return TypeID.LWORD;
      }
      return TypeID.ILLGAL;
    }
    
    public BEC_ADS_TagDataType(bool UseUnicode) : base(UseUnicode){}

    //文字列系に利用できる最大のデータサイズを求める
    //IECなのでuintにしちゃいます。
    public override uint GetMaxDataSize4String()
    {
      return uint.MaxValue;
    }

    //名称として正しいかを確認する。警報名称IECの場合のみ考慮して作ろう。
    //チェック文字としてはa-zA-Z0-9 _ .
    //必ずアルファベット文字で始まる事
    //--------------------------------------------------------
    // 引数   *strName:名称
    //        MaxNameLength:最大文字長（判定には255を使用）
    // 戻り値 false：異常 true：正常
    public override bool IsValidName( string strName, int MaxNameLength )
    {
      // Checks the name as a data-type name with IsValidIECNames, passing the unicode setting of
      // this instance so the allowed characters follow that mode.
      return BEC_ADS_TAG_Def.IsValidIECNames( strName, 255, BEC_ADS_TAG_Def.TagNameTypes.NAME_DATATYPE, 
                                                                                this.IsUseUnicodeString );
    }

    //サポートしている基本データのリストに同名称があるかを検索し
    //あったらその情報を返す
    //---------------------------------------------------------------
    // 引数		typename;	テスト型名称
    // 戻り値	true
    //---------------------------------------------------------------
    protected override bool IsSupportBasicDataType( string typename )
    {
      // Exact, case-sensitive match on the basic type names; the short forms "TOD" and "DT" are
      // not in this list, so they give false here.
      switch( typename )
      {
          case "BOOL":
              return true;
          case "BOOL1":
              return true;
          case "BOOL8":
              return true;
          case "BYTE":
              return true;
          case "SINT":
              return true;
          case "INT":
              return true;
          case "DINT":
              return true;
          case "LINT":
              return true;
          case "USINT":
              return true;
          case "UINT":
              return true;
          case "UDINT":
              return true;
          case "ULINT":
              return true;
          case "WORD":
              return true;
          case "LWORD":
              return true;
          case "DWORD":
              return true;
          case "REAL":
              return true;
          case "LREAL":
              return true;
          case "TIME":
              return true;
          case "LTIME":
              return true;
          case "TIME_OF_DAY":
              return true;
          case "DATE":
              return true;
          case "DATE_AND_TIME":
              return true;
          default:
              break;
      }		
      return false;
    }

    //サブレンジ情報を得る
    protected override BaseSubDataType NewSubRangeInfoHelper()
    {
      // Each factory below builds this driver's subclass and passes IsUseUnicodeString, so created
      // objects check names the same way as this type.
      return new BEC_ADS_SubRangeInfo(this.IsUseUnicodeString);
    }

    //ユーザ定義（派生）型として使用可能なベースデータ型かを判定する
    protected override bool IsSupportUserDefinedBasementDataType( string typename )
    {
      // Accepts exactly the seven upper-case derived kinds; a basic name such as "INT" or a
      // lower-case "array" gives false.
      switch( typename )
      {
          case "STRING":
              return true;
          case "ARRAY":
              return true;
          case "STRUCT":
              return true;
          case "ENUM":
              return true;
          case "POINTER":
              return true;
          case "ALIAS":
              return true;
          case "SUBRANGE":
              return true;
          default:
              break;
      }		
      return false;
    }

    //構造体情報を得る
    protected override BaseSubDataType NewStructureInfoHelper()
    {
      return new BEC_ADS_StructureInfo(this.IsUseUnicodeString);
    }

    //配列情報を得る
    protected override BaseSubDataType NewArrayInfoHelper()
    {
      return new BEC_ADS_ArrayInfo(this.IsUseUnicodeString);
    }

    //生データ取得保存領域作成
    protected override TagDataType NewTagDataTypeHelper()
    {
      return new BEC_ADS_TagDataType(this.IsUseUnicodeString);
    }

    //生データ取得保存領域作成
    protected virtual TagInfo NewTagInfoHelper()
    {
      return new BEC_ADS_TagInfo(this.IsUseUnicodeString);
    }
  }

  /// <summary>
  /// Adds structure checks: a member count limit, valid IEC member names, and names unique within
  /// the structure.
  /// </summary>
  public class BEC_ADS_StructureInfo : StructureInfo
  {
    public BEC_ADS_StructureInfo(bool UseUnicode) : base(UseUnicode)
    {
    }

    //中身のチェック
    public override uint IsValid( out TagInfo error_member )
    {
      error_member = null;
      // Both an empty structure and one with 65536 or more members give 27; error_member stays
      // null because no single member is at fault.
      if( this.MemberList.Count < 1 || 65535 < this.MemberList.Count )
      {
        return 27;//エラー：メンバ数が異常です
      }
      ArrayList taglist = new ArrayList();
      // Members are checked in list order and the first failure returns, so error_member points at
      // the earliest bad member.
      foreach(TagInfo iteminfo in this.MemberList)
      {
        // The name check runs before the duplicate check, so a repeated name that is also invalid
        // reports 29 rather than 28.
        if( BEC_ADS_TAG_Def.IsValidIECNames( ((TagInfo)iteminfo).Name, 255, BEC_ADS_TAG_Def.TagNameTypes.NAME_TAG, 
                                                                                                                                                                 this.IsUseUnicodeString ) == false )
        {
          error_member = iteminfo;
          return 29;//エラー：メンバ名称が異常で或る
        }

        // ArrayList.Contains compares strings with Equals, so "Speed" and "speed" count as
        // different names and both pass.
        if( taglist.Contains(((TagInfo)iteminfo).Name) == true )
        {
          error_member = iteminfo;
          return 28;//名称が重複している
        }

        // Only names that passed both checks are recorded, so later members are compared only
        // against accepted names.
        taglist.Add( ((TagInfo)iteminfo).Name );
      }
      return 0;
    }
  }

  public class BEC_ADS_ArrayInfo : ArrayInfo
  {
    /// <summary>
    /// Limits arrays to six dimensions; IsValid rejects a seventh.
    /// </summary>
    public const int MAX_ARRAY_DIM = 6;
    public BEC_ADS_ArrayInfo(bool UseUnicode) : base(UseUnicode)
    {
    }

    ///<summary>
    /// 上下限値のINT境界を確認する
    ///</summary>
    protected override bool ChkDimInfoBound( DimensionInfo dinfo )
    {
      // Rejects any bound outside the Int32 range, for example a LowerBound of 2147483648 gives
      // false, while -2147483648 and 2147483647 are accepted.
      if (dinfo.LowerBound < Int32.MinValue || Int32.MaxValue < dinfo.LowerBound ||	//数の範囲を超えたか
          dinfo.UpperBound < Int32.MinValue || Int32.MaxValue < dinfo.UpperBound )
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// IsValid 内容の正否を確認する
    /// </summary>
    /// <returns>内容に正否を調べる　正なら0</returns>
    public override uint IsValid()
    {
      //次元数が0または上限を超えていたらエラー
      if (DimensionList.Count == 0 || MAX_ARRAY_DIM < DimensionList.Count)
      {
        // Zero dimensions or more than six give code 25 at once; the base checks run only when the
        // count is between 1 and 6.
        return 25;
      }

      return base.IsValid();
    }
  }

  public class BEC_ADS_SubRangeInfo : SubRangeInfo
  {
    public BEC_ADS_SubRangeInfo( bool UseUnicode ) : base(UseUnicode){}
    /// <summary>
    /// Allows WORD, BYTE and DWORD as subrange bases, refuses INT64 and UINT64 whatever the base
    /// class says, and leaves every other type to the base rule.
    /// </summary>
    public override bool IsSupportSubrangeBaseDataType(TypeID id)
    {
      bool		ret = false;
      switch (id)
      {
        case TypeID.WORD:
        case TypeID.BYTE:
          ret = true;
          break;
        case TypeID.DWORD:
          ret = true;
          break;
        case TypeID.INT64:
        case TypeID.UINT64:
          ret = false;
          break;
        default :
          ret = base.IsSupportSubrangeBaseDataType(id);
          break;
      }	
      return ret;
    }

    public override bool GetRange(TypeID id, out decimal MinLowRange, out decimal MaxHighRange)
    {
      // Both outputs are zeroed first so they hold 0 when the method returns false for an
      // unsupported type.
      MinLowRange = 0;
      MaxHighRange = 0;

      // Going through IsSupportSubrangeBaseDataType means INT64 and UINT64 return false here
      // before any range is set.
      if (this.IsSupportSubrangeBaseDataType(id) == false)
        return false;

      bool result = true;
      switch (id)
      {
        // Unsigned bases give ranges starting at 0: BYTE gives 0 to 255, WORD 0 to 65535, DWORD 0
        // to 4294967295; other supported types take their range and result from the base class.
        case TypeID.WORD:
          MinLowRange = 0;
          MaxHighRange = UInt16.MaxValue;
          break;
        case TypeID.BYTE:
          MinLowRange = 0;
          MaxHighRange = byte.MaxValue;
          break;
        case TypeID.DWORD:
          MinLowRange = 0;
          MaxHighRange = UInt32.MaxValue;
          break;
        default :
          result = base.GetRange(id, out MinLowRange, out MaxHighRange);
          break;
      }		
      return result;
    }
  }
}
