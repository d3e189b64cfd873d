/*
 * Holds shared constants for the BEC_ADS tag editor, a lookup for localized strings, and a name
 * check. GetString builds a new ResourceManager through GetResourceMgr on every call and reads the
 * entry for the current UI culture. The resources are the TagDataString set in the executing
 * assembly. IsValidIECNames runs its tests in a fixed order and stops at the first one that fails.
 * The tests are length, first character, one byte per character in Shift_JIS, and then a character
 * pattern chosen by the name kind.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;

namespace BradeVel.Drivers.BEC_ADS.TagData
{
    /// <summary>
    /// TBLファイル編集で使う共通的な定数、列挙型を定義するクラス
    /// </summary>
    public class BEC_ADS_TAG_Def
    {
        #region マクロ定義
        /// <summary>タグファイルの拡張子</summary>
        public static readonly string BEC_ADS_TAG_FILE_EXTENSION = ".tpy";

        /// <summary>名称種別。タグ名、データ型名はこの順に宣言されていること</summary>
        public enum TagNameTypes
        {
            NAME_TAG,
            NAME_DATATYPE,
            NAME_SCOPE
        }

        /// <summary>
        /// 配列の最大次元
        /// </summary>
        public const int MAX_ARRAY_DIM = 3;

        /// <summary>
        /// Ads用のTPYファイル内のElement名定義
        /// </summary>
        public const string BEC_ADS_SYMBOL_ROOT_ELEMENT = "PlcProjectInfo";
        #endregion

        /// <summary>
        /// リソース文字列マネージャー取得
        /// </summary>
        /// <returns>リソース文字列マネージャー</returns>
        public static ResourceManager GetResourceMgr()
        {
            // The base name comes from this type's namespace, giving
            // BradeVel.Drivers.BEC_ADS.TagData.TagDataString, the same name the address control
            // writes out literally; moving this class to another namespace changes where strings
            // are looked up.
            string resourceNameSpace = string.Format("{0}.TagDataString", typeof(BEC_ADS_TAG_Def).Namespace);
            return new ResourceManager(resourceNameSpace, System.Reflection.Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// リソース文字列マネージャー取得
        /// </summary>
        /// <param name="name">指定したカルチャの指定したリソースを取得</param>
        /// <returns>取得した文字列</returns>
        public static string GetString(string name)
        {
                return GetResourceMgr().GetString(name);
        }

        #region タグ名チェック
        /// <summary>
        /// IEC無償用タグ文字列チェック
        /// </summary>
        /// <param name="strName">判定する対象の文字列</param>
        /// <param name="MaxNameLength">最大文字数</param>
        /// <param name="Type">タグ種別(タグ、データ、スコープ)</param>
        /// <param name="IsUseUnicodeString">ユニコードで入力された文字列か、シフトjisで入力された文字列か</param>
        /// <returns>成否</returns>
        public static bool IsValidIECNames(string strName, int MaxNameLength, TagNameTypes Type, bool IsUseUnicodeString)
        {
            // Null always fails. An empty string fails for tags and data types but is allowed for
            // scopes. Anything longer than MaxNameLength fails, for example 33 characters against
            // a limit of 32.
            if ((strName == null) ||
                ((0 >= strName.Length) && (Type != TagNameTypes.NAME_SCOPE)) || strName.Length > MaxNameLength)
            {
                return false;
            }

            if (Type == TagNameTypes.NAME_SCOPE && strName.Length == 0)
            {
                return true;
            }

            Regex _Regex;
            Match _Match;

            // 先頭文字が[a-z][A-Z]か"_"
            _Regex = new Regex(@"^[a-zA-Z_]");
            // Only the first character is tested here, so "1abc" fails while "_abc" and "abc1" go
            // on to the next checks.
            _Match = _Regex.Match(strName);
            if (!_Match.Success)
            {
                return false;
            }

            //文字列がShift-Jisで入力されていることをチェックする
            Encoding enc = Encoding.GetEncoding("Shift_JIS");
            // A string passes only when its Shift_JIS byte count equals its character count, that
            // is when every character encodes as a single byte; a name holding a two-byte
            // character such as a full-width letter fails here.
            if ( strName.Length != enc.GetByteCount(strName))
            {
                return false;
            }
            
            switch (Type)
            {
                case TagNameTypes.NAME_DATATYPE:

                    // A match means some character lies outside word characters, whitespace,
                    // brackets, comma, period, parentheses and hyphen. So a type text like "ARRAY
                    // [0..9] OF INT" passes, while one containing "*" fails.
                    _Regex = new Regex(@"_?[^\d\w\s\[\]\,\.\(\)\-]+");
                    _Match = _Regex.Match(strName);
                    if (_Match.Success)
                    {
                        return false;
                    }
                    break;

                case TagNameTypes.NAME_TAG:
                case TagNameTypes.NAME_SCOPE:
                    // Tag and scope names allow only word characters, so a space, period or
                    // bracket anywhere makes the regex match and the name fail, for example "my
                    // tag" or "a.b".
                    _Regex = new Regex(@"_?[^\d\w]+");
                    _Match = _Regex.Match(strName);
                    if (_Match.Success)
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }
        #endregion
    }
}
