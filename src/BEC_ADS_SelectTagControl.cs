/*
 * Provides the BEC_ADS tag-file selector, which creates or edits a tag file through a dialog and
 * keeps a caller-supplied combo box in step with the stored files. EditClick and NewClick follow
 * the same path. Each builds a dialog through NewTagMainInfoForm, stores the accepted file with
 * _DrvTagData.SetTagFile, updates and selects the combo box entry, records the change status and
 * widens the control. Every dialog receives the one TPY_AdditionalInfo object held here, which
 * TPYAdditionalInfo also exposes. When a dialog closes, TagDialogClosed subscribers are called
 * with this control and the original event arguments.
 */
using System;
using System.Windows.Forms;
using BradeVel.BaseClasses.EditDriver;
using BradeVel.BaseClasses.EditDriver.TagData;
using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.Drivers.BEC_ADS.TagData.Form;

namespace BradeVel.Drivers.BEC_ADS
{
	/// <summary>
	/// BEC_ADS_SelectTagUserControl の概要の説明です。
	/// </summary>
	public class BEC_ADS_SelectTagControl : SelectTagControl
	{
		/// <summary>
		/// Backing delegate for TagDialogClosed; the add and remove accessors combine handlers into
		/// it and remove them from it.
		/// </summary>
		private TagDialogClosedDelegate m_TagDialogClosedDelegate;
		public event TagDialogClosedDelegate TagDialogClosed
		{
			add
			{
				m_TagDialogClosedDelegate += value;
			}
			remove
			{
				m_TagDialogClosedDelegate -= value;
			}
		}

		/// <summary>
		/// Created once per control and handed to every main-info dialog, so values set in one
		/// dialog are still there for the next dialog and for readers of TPYAdditionalInfo.
		/// </summary>
		private TPY_AdditionalInfo m_TPYAddInfo = new TPY_AdditionalInfo();
		public TPY_AdditionalInfo TPYAdditionalInfo
		{
			get { return m_TPYAddInfo; }
		}

		/// <summary>
		/// Holds the NetID and port as plain public strings with no checks.
		/// </summary>
		public class TPY_AdditionalInfo
		{
			public string m_strTPYNetID;
			public string m_strTPYPort;
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="cbTPYFile">TPYデータ参照用コンボボックス</param>
		public BEC_ADS_SelectTagControl( ComboBox cbTPYFile ) : base()
		{
			// The caller's combo box becomes the list that EditClick and NewClick read from and
			// write to.
			_SelectedTagDataList = cbTPYFile;
			UseTag = false;
		}

		public bool UseTag
		{
			get
			{
				return _UseTagData.Checked;
			}
			set
			{
				// UseTag mirrors the _UseTagData checkbox state and stores nothing of its own.
				_UseTagData.Checked = value;
			}
		}
	
		/// <summary>
		/// The base class gets the BEC_ADS dialog through this method, and the dialog is bound to
		/// the shared additional info.
		/// </summary>
		protected override TagMainInfoForm NewTagMainInfoForm()
		{
			return new BEC_ADS_TagMainInfoForm( m_TPYAddInfo );
		}

		public void UpdateTagFileList()
		{
			base.UpdateTagFileList();
		}
	
		public void EditClick(object sender, System.EventArgs e)
		{
			// The file is found by the combo box's current text; if none matches, the method
			// returns without a dialog and without raising TagDialogClosed.
			TagFile oldTagFile = GetTagFile( _SelectedTagDataList.Text );
			if ( oldTagFile == null )
			{
				return;
			}
			// The dialog works on a copy, so the stored file stays untouched on Cancel or when
			// SetTagFile fails; if cloning yields null, a fresh file from the driver properties is
			// edited instead.
			TagFile newTagFile = oldTagFile.Clone();
			if ( newTagFile == null )
			{
				newTagFile = _DrvProp.NewTagFileHelper();
			}
			InitTagFile( newTagFile );

			using ( TagMainInfoForm dlg = NewTagMainInfoForm() )
			{
				// A clone of _UsingTagInfo is passed, so dialog edits reach _UsingTagInfo only
				// through the copy-back on OK.
				dlg.Initialize( _DrvProp, _DrvTagData, newTagFile, 
					( _UsingTagInfo != null ) ? _UsingTagInfo.Clone() : null );
				if ( dlg.ShowDialog( FindForm() ) == DialogResult.OK )
				{
					// A failed store returns at once, leaving the list unchanged and skipping
					// TagDialogClosed.
					if ( ! _DrvTagData.SetTagFile( newTagFile ) )
					{
						return;
					}
					// The old name goes once the file is stored and before the new one is added,
					// so a file renamed in the dialog does not stay listed under its previous name.
					_SelectedTagDataList.Items.Remove( oldTagFile.Name );
					if ( ( dlg.UsingTagInfomation != null ) && ( _UsingTagInfo != null ) )
					{
						_UsingTagInfo.SetAddressInfo( dlg.UsingTagInfomation.GetAddressList() );
					}

					_SelectedTagDataList.Items.Add( newTagFile.Name );			
					_SelectedTagDataList.SelectedItem = newTagFile.Name;
					
					TagDataChageStatus.ChangeStatus( newTagFile.Model, 
						dlg.ChangeTagStatus );
					ExpandWidth();
				}
			}
			m_TagDialogClosedDelegate( this, e );
		}

		public void NewClick(object sender, System.EventArgs e)
		{
			// Unlike the null-clone case in EditClick, the new file comes from _DrvTagData, and
			// the name comes from CreateNewTagDataName.
			TagFile newTagFile = _DrvTagData.NewTagFileHelper();
			newTagFile.Model = _NewModel;
			newTagFile.Name = CreateNewTagDataName();

			// Each new file starts with one scope entry added before the dialog opens.
			ScopeInfo scopeInfo = new ScopeInfo( true );
			newTagFile.AddScopeInfo( scopeInfo, true );

			using ( TagMainInfoForm dlg = NewTagMainInfoForm() )
			{
				dlg.Initialize( _DrvProp, _DrvTagData, newTagFile );
				if ( dlg.ShowDialog( FindForm() ) == DialogResult.OK )
				{
					if ( ! _DrvTagData.SetTagFile( newTagFile ) )
					{
						return;
					}

					_SelectedTagDataList.Items.Add(
						newTagFile.Name );
					// The list is enabled here, so a new file can be picked even if the list was
					// disabled before.
					_SelectedTagDataList.Enabled = true;

					_SelectedTagDataList.SelectedItem = newTagFile.Name;

					TagDataChageStatus.AddNewAddedData( newTagFile.Model );
					ExpandWidth();
				}
			}
			m_TagDialogClosedDelegate( this, e );
		}

		public delegate void TagDialogClosedDelegate(object sender, System.EventArgs e);
	}
}
