/*
 * Imports a BEC_ADS tag file and reports the outcome. AnalyzeVender rejects a file whose extension
 * does not match with code 5, and one that has no PlcProjectInfo element with code 6. Otherwise it
 * passes the progress dialog, path and a fresh TPY_Data to a TPY_ImportHandler built with the
 * shared TPY_AdditionalInfo. AnalyzeCompleteShowDlg and ImportCompleteShowDlg add up the error
 * counts for data types, tags and assign info to choose their messages, and code 7 gets a message
 * of its own after analysis. The filter dialog is built on first use and then reused.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Control.VirtualMode;
using System.IO;
using System.Collections;
using BradeVel.Drivers.BEC_ADS.TagData.Form;
using BradeVel.Drivers.BEC_ADS.TagData.TwinCAT;
using BradeVel.Drivers.BEC_ADS.TagData.Controls.VirtualMode;

////////////////////////////// BEC_ADS //////////////////////////////
namespace BradeVel.Drivers.BEC_ADS.TagData.Controls
{
	/// <summary>
	/// BEC_ADSTagImpotControl の概要の説明です。
	/// </summary>
	public class BEC_ADS_TagImpotControl : TagImportControl
	{
		/// <summary>
		/// These fatal codes go into ImportLog.FatalError; code 7 is only compared against here,
		/// never set.
		/// </summary>
		private const uint ERR_INVALID_FILE_FORMAT = 5;
		private const uint ERR_INVALID_XML = 6;
		private const uint ERR_FILE_SETTING_MISMATCH = 7;

		/// <summary>
		/// This is the same object the selector control shares with its dialogs; it is handed to
		/// each TPY_ImportHandler.
		/// </summary>
		private BEC_ADS_SelectTagControl.TPY_AdditionalInfo m_TPYAddInfo = null;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public BEC_ADS_TagImpotControl( BEC_ADS_SelectTagControl.TPY_AdditionalInfo tpyAddInfo ) : base()
		{
			m_TPYAddInfo = tpyAddInfo;
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_TagImpotControl));
			this._SelectImportFilePanel.SuspendLayout();
			this._FilterOptionPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _SelectImportFilePathDialog
			// 
			resources.ApplyResources(this._SelectImportFilePathDialog, "_SelectImportFilePathDialog");
			// 
			// BEC_ADS_TagImpotControl
			// 
			this.Name = "BEC_ADS_TagImpotControl";
			this._SelectImportFilePanel.ResumeLayout(false);
			this._SelectImportFilePanel.PerformLayout();
			this._FilterOptionPanel.ResumeLayout(false);
			this._FilterOptionPanel.PerformLayout();
			
			this.ResumeLayout(false);

		}
		#endregion

		public override void Initialize( IDriverProperty dp, BradeVel.BaseClasses.EditDriver.IDriverAPIs DrvAPIs,
			TagFile File, uint MyPlcCode )
		{
			base.Initialize ( dp, DrvAPIs, File, MyPlcCode );
			// The filter string puts the driver entry before the generic entries.
			_SelectImportFilePathDialog.Filter = BEC_ADS_TAG_Def.GetString(
				"IMPORT_FILTER_MODEL" ) + "|" +
				TagDef.GetString( "IMPORT_FILTER_MODEL" );
			_SelectImportFilePathDialog.Title = 
				BEC_ADS_TAG_Def.GetString( "SelectImportFilePathDialogTitle" );
		}

		protected override int GetProEXFormatImportFilterIndex
		{
			get
			{
				// OpenFileDialog filter indexes start at 1, so 2 selects the second entry, which
				// is the first generic one when the driver string holds a single
				// description|pattern pair.
				return 2;
			}
		}

		protected override TagListViewControl NewAnalyzeTagListView()
		{
			return new BEC_ADS_TagListViewControl();
		}

		protected override ImportLog AnalyzeVender( TagDataProgressForm progDlg, ImportFileInfo importFileInfo,
			out ExportDriverInfo ExportInfo, out ArrayList DataTypeList, out ArrayList TagList, 
			out ArrayList ScopeList, out ArrayList AddrInfoList )
		{
			string FilePath = importFileInfo.FilePath;
			ExportInfo = null;

			// The out lists are taken from tpyData before any check, because C# requires them to
			// be set on every return path; the same object then goes to the handler.
			TPY_Data tpyData = new TPY_Data();
			tpyData.GetData( out DataTypeList, out TagList, out ScopeList, out AddrInfoList );
			// Only the path side is lower-cased, so the match depends on the extension constant
			// being lower case; Path.GetExtension keeps the leading dot.
			string ext = Path.GetExtension( FilePath ).ToLower( System.Globalization.CultureInfo.CurrentCulture);
			if ( ext.CompareTo( BEC_ADS_TAG_Def.BEC_ADS_TAG_FILE_EXTENSION ) != 0 )
			{
				BEC_ADS_ImportLog importLog = new BEC_ADS_ImportLog( ImportLog.WorkKind.Analyze, FilePath );
				importLog.FatalError = ERR_INVALID_FILE_FORMAT;
				return importLog;
			}

			if ( !IsTwinCATFormat( FilePath ) )
			{
				BEC_ADS_ImportLog importLog = new BEC_ADS_ImportLog( ImportLog.WorkKind.Analyze, FilePath );
				importLog.FatalError = ERR_INVALID_XML;
				return importLog;
			}

			TPY_ImportHandler impHndlr = new TPY_ImportHandler(m_TPYAddInfo);
			ImportLog impLog = impHndlr.ImportFile( progDlg, FilePath, tpyData );
			return impLog;
		}

		protected override void AnalyzeCompleteShowDlg()
		{
			if ( _AnalyzeLog == null ) return;

			// A settings mismatch gets its own message without any error counting.
			if ( _AnalyzeLog.FatalError != ERR_FILE_SETTING_MISMATCH )
			{
				uint totalErrorCount = _AnalyzeLog[ ImportLog.DataKind.DataType ].ErrorCount;
				totalErrorCount += _AnalyzeLog[ ImportLog.DataKind.Tag ].ErrorCount;
				totalErrorCount += _AnalyzeLog[ ImportLog.DataKind.AssignInfo ].ErrorCount;
				// For example, 0 data-type, 2 tag and 0 assign-info errors give 2, which shows the
				// warning instead of the base summary.
				if ( totalErrorCount != 0 )
				{
					string msg = BEC_ADS_TAG_Def.GetString( "MSG_IMPORT_ERRORS" );
					MessageBox.Show( FindForm(), msg, ParentForm.Text,
						MessageBoxButtons.OK, MessageBoxIcon.Warning );
				}
				else
				{
					base.AnalyzeCompleteShowDlg();
				}
			}
			else
			{
				string msg = TagDef.GetString( "FILE_SETTING_MISMATCH" );
				MessageBox.Show( FindForm(), msg, ParentForm.Text,
					MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		protected override FilterOptionForm NewFilterOptionForm()
		{
			// The dialog is initialized only on its first call, with the lists and PLC code
			// current at that time.
			if ( _FilterDialog == null )
			{
				_FilterDialog = new BEC_ADS_FilterOptionForm();
				_FilterDialog.Initialize( _ScopeList, _DataTypeList, _DrvProp, _MyPlcCode );
			}

			return _FilterDialog;
		}

		protected override void ImportCompleteShowDlg()
		{
			string _ExportLogFilePath;
			// The log is written before any message is built; a result of 0 means it was written.
			uint errorCode = OutputImportLog( out _ExportLogFilePath );

			MessageBoxIcon icon = MessageBoxIcon.Information;
			string msg = string.Empty;
			if ( _ImportLog == null )
			{
				// With no import log, the base message is shown, although the log output above has
				// already been attempted.
				base.ImportCompleteShowDlg();
				return;
			}
			else if ( _ImportLog.FatalError == 0 )
			{
				msg = TagDef.GetString( "XML_INFO_IMPORT_SUCCESS" );
			}
			else
			{
				icon = MessageBoxIcon.Warning;
				msg = TagDef.GetErrorString( _ImportLog.FatalError, "" );
			}

			// A note about the log is added only when the user asked for a log file.
			if ( _UseLogFile.Checked )
			{
				if ( errorCode == 0 )
				{
					msg += string.Format( "\n{0}", 
						TagDef.GetString( "MSG_OUT_PUT_LOG_IMPORT" ) );
				}
				else
				{
					msg += string.Format( "\n{0}",
						string.Format( TagDef.GetString( "MSG_ERROR_OUT_PUT_LOG" ), _ExportLogFilePath ) );
				}
			}

			uint totalErrorCount = _ImportLog[ ImportLog.DataKind.DataType ].ErrorCount;
			totalErrorCount += _ImportLog[ ImportLog.DataKind.Tag ].ErrorCount;
			totalErrorCount += _ImportLog[ ImportLog.DataKind.AssignInfo ].ErrorCount;
			// Errors are appended to either the success or the fatal message, so one box can
			// report both success and errors.
			if ( totalErrorCount != 0 )
			{
				msg += string.Format( "\n{0}",
					string.Format( BEC_ADS_TAG_Def.GetString( "MSG_IMPORT_ERRORS" ), _ExportLogFilePath ) );
			}
			
			MessageBox.Show( FindForm(), msg, ParentForm.Text, 
				MessageBoxButtons.OK, icon );
		}
	
		/// <summary>
		/// Reads elements in order and returns true as soon as an element named PlcProjectInfo, in
		/// any letter case, appears. Any other element is passed over with FindEndElement and Read.
		/// An exception of any kind gives false, and the reader is closed in every case.
		/// </summary>
		public bool IsTwinCATFormat( string path )
		{
			bool result = false;
			XmlTagDataReader rdr = null;
			try
			{
				rdr = new XmlTagDataReader( path );
				while ( rdr.GetNextElement() )
				{
					string name = rdr.Name;
					rdr.Read();

					if ( string.Compare("PlcProjectInfo", name, true ) == 0 )
					{
						result = true;
						break;
					}
					rdr.FindEndElement( name );
					rdr.Read();
				}
			}
			catch
			{
				result = false;
			}
			finally
			{
				if ( rdr != null )
				{
					rdr.Close();
				}
			}
			return result;
		}
	}
}
