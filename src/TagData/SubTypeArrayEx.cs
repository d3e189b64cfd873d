/*
 * Array subtype that keeps a list of dimensions and builds an ARRAY[...] type name from them.
 */
namespace BradeVel.Drivers.BEC_ADS.TagData
{
	using System;
	using System.Collections;

	/// <summary>
	/// 配列サブタイプのクラス
	/// </summary>
	public class SubTypeArrayEx : SubTypeArray
	{
		#region フィールド

		/// <summary>
		/// 配列の次元情報
		/// </summary>
		private ArrayList m_ArrayDims = new ArrayList();

		#endregion


		#region プロパティ
		
		/// <summary>
		/// 配列の要素数
		/// </summary>
		public System.Collections.ArrayList DimensionArray
		{
			get 
			{
				// Returns the list itself, so dimensions that callers add appear in NameWithArray.
				return m_ArrayDims;
			}
		}

		/// <summary>
		/// 次元情報を含む配列の型名
		/// </summary>
		public string NameWithArray
		{
			get 
			{
				string strName = "ARRAY" ;

				strName += "[";

				for ( int i = 0 ; i < m_ArrayDims.Count ; i++ )
				{
					// Each entry must be an ArrayDim, or the cast throws InvalidCastException; an
					// empty list yields ARRAY[].
					ArrayDim arrayDim = ( ArrayDim )m_ArrayDims[i] ;
					strName += arrayDim.ToString();

					// Commas go between entries but not after the last.
					if ( i + 1 != m_ArrayDims.Count )
					{
						strName += ",";
					}
				}
				strName += "]";
				
				return strName ;

			}
		}

		#endregion

		#region フィールド
		/// <summary>
		/// ベースにできる型名
		/// </summary>
		private string m_BaseTypeName = string.Empty;

		#endregion
		
	}

}
