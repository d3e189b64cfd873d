/*
 * Customizes the array type editor for BEC_ADS. The main constructor allows up to six dimensions
 * and opens both bound columns of the grid named dgvArrayScale to the full Int32 range; it finds
 * that grid by a recursive name search. When the base type list is built, function blocks and
 * arrays whose element chain reaches a struct are kept out of the choices. They are removed from
 * the tag file while the base class fills the list and added back afterwards.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataTypes;
using BradeVel.BaseClasses.EditDriver.TagData.Control.DataGridViewElements;

namespace BradeVel.Drivers.BEC_ADS.TagData.Controls.DataTypes
{
    /// <summary>
    /// 配列型を編集するフォーム。
    /// </summary>
    public class BEC_ADS_ArrayDataTypeControl : ArrayDataTypeControl
    {
        // マクロ

        /// <summary>
        /// 配列の次元数
        /// </summary>
        private const int BEC_ADS_ARRAY_DIMENSIONS = 6;

        /// <summary>
        /// 配列の最小値
        /// </summary>
        private const int BEC_ADS_ARRAY_MIN_BOUNDS_VALUE = Int32.MinValue;

        /// <summary>
        /// 配列の最大値
        /// </summary>
        private const int BEC_ADS_ARRAY_MAX_BOUNDS_VALUE = Int32.MaxValue;

        /// <summary>
        /// データ型種別：ファンクションブロック
        /// </summary>
        private const uint DATATYPE_FUNCTION_BLOCK = 28;

        /// <summary>
        /// データ型種別：配列
        /// </summary>
        private const uint DATATYPE_ARRAY = 37;

        /// <summary>
        /// データ型種別：構造体
        /// </summary>
        private const uint DATATYPE_STRUCT = 38;

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// コンポーネント デザイナ サポートに必要なメソッドです。 
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BEC_ADS_ArrayDataTypeControl
            // 
            this.Name = "BEC_ADS_ArrayDataTypeControl";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="parent">親コントロール</param>
        public BEC_ADS_ArrayDataTypeControl(EditDataTypeControl parent)
            : base(parent)
        {
            InitializeComponent();
            // 配列数最大
            MaxDimension = BEC_ADS_ARRAY_DIMENSIONS;

            // 配列の最大最小を指定する。
            SetArrayBoundries();
        }

        /// <summary>
        /// デザイナ使用の際のダミーコンストラクタ
        /// </summary>
        public BEC_ADS_ArrayDataTypeControl()
            : base(null)
        {
            // The designer constructor sets neither MaxDimension nor the bounds, so both keep
            // whatever values the base class gives them.
            InitializeComponent();
        }

        #region 配列の上下限を指定する

        /// <summary>
        /// 配列の最大境界値と最小境界値を指定する。
        /// </summary>
        protected void SetArrayBoundries()
        {
            // If no control named dgvArrayScale is found, nothing changes. Otherwise columns 0 and
            // 1 are cast to numeric up-down columns, and both get Int32.MinValue to
            // Int32.MaxValue.
            DataGridView dgv = (DataGridView)ControlGet("dgvArrayScale");
            if (dgv != null)
            {
                DGVNumericUpDownColumn nudLower = (DGVNumericUpDownColumn)dgv.Columns[0];
                if (nudLower != null)
                {
                    nudLower.Minimum = BEC_ADS_ARRAY_MIN_BOUNDS_VALUE;
                    nudLower.Maximum = BEC_ADS_ARRAY_MAX_BOUNDS_VALUE;
                }

                DGVNumericUpDownColumn nudUpper = (DGVNumericUpDownColumn)dgv.Columns[1];
                if (nudUpper != null)
                {
                    nudUpper.Minimum = BEC_ADS_ARRAY_MIN_BOUNDS_VALUE;
                    nudUpper.Maximum = BEC_ADS_ARRAY_MAX_BOUNDS_VALUE;
                }
            }
        }

        /// <summary>
        /// "dgvArrayScale"という名前のコントロールを取得
        /// </summary>
        /// <param name="strName">コントロール名</param>
        /// <returns>取得したコントロールオブジェクト</returns>
        protected Control ControlGet(string strName)
        {
            return ControlGetHelper(this.Controls, strName);
        }

        /// <summary>
        /// ControlGetの再帰関数
        /// </summary>
        /// <param name="ctls">コントロールの Control.ControlCollection</param>
        /// <param name="strName">コントロール名</param>
        /// <returns>取得したコントロールオブジェクト</returns>
        protected Control ControlGetHelper(Control.ControlCollection ctls, string strName)
        {
            for (int i = 0; i < ctls.Count; i++)
            {
                // The search is depth first and checks a control's descendants before the control
                // itself, so a nested control with the name is returned ahead of its container.
                // The first match in collection order wins, and null means there is none.
                Control ctl = ControlGetHelper(ctls[i].Controls, strName);
                if (ctl != null)
                {
                    return ctl;
                }

                if (ctls[i].Name == strName)
                {
                    return ctls[i];
                }
            }
            return null;
        }
        #endregion
        /// <summary>
        /// データ型が構造体を含むかを判定する。
        /// </summary>
        /// <remarks>
        /// type が配列の場合はベースデータ型を再帰的に判定する。
        /// type が構造体の場合はtrueを返す。
        /// type がその他の場合はfalseを返す。
        /// </remarks>
        /// <param name="type">先頭のデータ型</param>
        /// <returns></returns>
        private bool ContainsStructure(TagDataType type)
        {
            if (type == null)
            {
                return false;
            }

            if( type.Type == DATATYPE_ARRAY )
            {
                    // For an array, the element type is looked up by name and tested again. An
                    // array of arrays of a struct therefore returns true after two steps, and a
                    // name GetDataType cannot resolve ends in the null case and gives false.
                    return ContainsStructure( TagFile.GetDataType( ( (ArrayInfo)type.SubInfo ).BaseTypeName ) );
            }
            else if( type.Type == DATATYPE_STRUCT )
            {
                    return true;
            }

            return false;
        }

        /// <summary>
        /// ベースデータ型のリストを初期化する
        /// </summary>
        protected override void InitializeBaseTypeList()
        {
            // 除外対象を選択
            ArrayList delList = new ArrayList( );
            bool isexclude = false;
            foreach ( TagDataType type in (ArrayList)TagFile.DataTypes )
            {
                isexclude = false;
                // Function blocks are always excluded. Plain structs are not; among arrays, only
                // those whose element chain reaches a struct are excluded.
                if (type.Type == DATATYPE_FUNCTION_BLOCK)
                { 
                    isexclude = true;
                }
                if ( type.Type == DATATYPE_ARRAY )
                {
                    TagDataType basetype = TagFile.GetDataType( ( (ArrayInfo)type.SubInfo ).BaseTypeName );
                    // The array's own element type is tested, so an array of arrays of a struct is
                    // excluded as well.
                    if ( basetype != null && ContainsStructure(basetype) )
                    {
                        isexclude = true;
                    }
                }
                if( isexclude )
                {
                    delList.Add( type );
                }
            }

            // 除外対象を一旦削除
            foreach ( TagDataType type in delList )
            {
                // The excluded types leave TagFile only while the base class fills the list, so
                // they do not appear as choices.
                TagFile.RemoveDataType( type );
            }

            // 基本クラスのInitializeBaseTypeListを実行(基本型、ユーザ定義型を追加)
            base.InitializeBaseTypeList();

            // 除外対象を再度追加
            foreach ( TagDataType type in delList )
            {
                // Re-adding them afterwards keeps them in the tag file; without this step the base
                // type list setup would delete them from it.
                TagFile.AddTagDataType( type, false );
            }

        }
    }
}
