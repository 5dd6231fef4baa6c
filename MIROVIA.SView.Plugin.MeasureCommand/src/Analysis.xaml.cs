/*
 * Totals the surface area and volume of the models currently selected in the viewer, and reports
 * the outcome to the host through resultEvent. On a Calculation click, the selection is read from
 * the viewer control, summed, and written into the two text boxes, then code 0 is raised. Cancel
 * raises code 1.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    /// <summary>
    /// Interaction logic for Analysis.xaml
    /// </summary>
    public partial class Analysis : UserControl
    {
        #region 事件成员
      
        private M3DCLI.SModel m_curModel = null;
        public event PassResultHandler resultEvent;
        #endregion




        /// <summary>
        /// Viewer whose Selector supplies the models; when null, the Calculation click does
        /// nothing.
        /// </summary>
        private SViewControl sviewControl = null;

        #region 构造函数
        public Analysis(SViewControl sviewControl)
        {
            InitializeComponent();
            this.sviewControl = sviewControl;
        }
        #endregion

        #region 成员函数
        private void Init()
        {
           
           
            m_curModel = null;
        }
        #endregion

        #region 发布事件
   
        private void buttonCalculation_Click(object sender, RoutedEventArgs e)
        {
            if (this.sviewControl == null)
            {
                return;
            }
            List<M3DCLI.SModel> pickShapes = this.sviewControl.Selector.GetModels();
            // With nothing selected, a localized message goes out with code 0 and both boxes are
            // cleared so stale totals don't linger.
            if(pickShapes.Count==0)
            {
                 string stringMes = ControlResource.FindString("InvalidSelectedInfo");//"未选择有效模型!";
                 resultEvent(this, 0, stringMes);
                  AreaTextBox.Text = "";
                  VolumeTextBox.Text = "";
                  return;
            }
            string strArea = "";
            string strVolume = "";
            GetModelAreaAndVolume(ref pickShapes, ref strArea, ref strVolume);
            AreaTextBox.Text = strArea;
            VolumeTextBox.Text = strVolume;
            resultEvent(this, 0,"");
        }

        /// <summary>
        /// Sums in float and skips null entries; for example, areas 1.5 and 2.25 give "3.75". An
        /// empty list leaves both strings unchanged.
        /// </summary>
        private void GetModelAreaAndVolume(ref List<M3DCLI.SModel> listModels, ref string strArea, ref string strVolume)
        {
            if (listModels.Count == 0)
            {
                return;
            }
            float totalArea = 0;
            float totalVolume = 0;
            foreach (var model in listModels.ToArray())
            {
                if (model != null)
                {
                    float area = model.GetArea();
                    float volume = model.GetVolume();
                    totalArea += area;
                    totalVolume += volume;
                }
            }

            // ToString uses the current culture, so the decimal separator follows the user's
            // locale.
            strArea = totalArea.ToString();
            strVolume = totalVolume.ToString();
        }
     

      

        /// <summary>
        /// Code 1 tells the host the user cancelled; no message is sent.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            resultEvent(this, 1, "");
          
        }

  

        #endregion
    }

    /// <summary>
    /// In this control, result is 0 after a calculation attempt and 1 on cancel; strMsg is empty
    /// unless there is an error.
    /// </summary>
    public delegate void PassResultHandler(object sender, int result, string strMsg);

}
