/*
 * Tag main-info dialog for this driver. The constructor keeps the given TPY_AdditionalInfo and
 * builds the form from its resources. Overriding NewTagMainInfoControl supplies a
 * BEC_ADS_TagMainInfoControl built with that stored info.
 */
using System.ComponentModel;

using BradeVel.BaseClasses.EditDriver.TagData.Form;
using BradeVel.BaseClasses.EditDriver.TagData.Control;
using BradeVel.Drivers.BEC_ADS.TagData.Controls;
using static BradeVel.Drivers.BEC_ADS.BEC_ADS_SelectTagControl;

namespace BradeVel.Drivers.BEC_ADS.TagData.Form
{
	public class BEC_ADS_TagMainInfoForm : TagMainInfoForm
	{
		    private System.ComponentModel.IContainer components;
		    private TPY_AdditionalInfo m_TPYAddInfo;

		    public BEC_ADS_TagMainInfoForm(TPY_AdditionalInfo tpyAddInfo)
		    {
			    m_TPYAddInfo = tpyAddInfo;
			    InitializeComponent();
		    }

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

		    #region Windows Form Designer generated code
		    /// <summary>
		    /// Layout on the panel and form is suspended while resources are applied, then resumed
		    /// with false so no immediate layout pass is forced.
		    /// </summary>
		    private void InitializeComponent()
		    {
			    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEC_ADS_TagMainInfoForm));
			    this._pnlOKCancel.SuspendLayout();
			    this.SuspendLayout();

			    resources.ApplyResources(this, "$this");
				this.Name = "BEC_ADS_TagMainInfoForm";
            
                this._pnlOKCancel.ResumeLayout(false);
                this.ResumeLayout(false);

            }
		    #endregion

            protected override TagMainInfoControl NewTagMainInfoControl()
            {
                return new BEC_ADS_TagMainInfoControl(m_TPYAddInfo);
            }
    }
}
