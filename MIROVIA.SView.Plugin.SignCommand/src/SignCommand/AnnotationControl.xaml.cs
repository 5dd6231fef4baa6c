/*
 * Builds a WPF panel for editing an annotation's text and its display options: leader line,
 * envelope, stub, fixed, and frame and fill colors. InitData fills the controls from an existing
 * SAnnotation and locks the four checkboxes. The click handlers keep the checkboxes and color
 * pickers consistent with each other. OK copies the control state into one reused AnnotationData
 * and raises ResultDelegate with status 1, while Cancel raises it with 0 and null.
 * DescriptionDelegate reports the leader checkbox state after a Leader or Fixed click.
 */
using M3DCLI;
using SyriNex;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace MIROVIA.SView.Plugin.SignCommand
{
    public partial class AnnotationControl : UserControl
    {
        /// <summary>
        /// The same instance is refilled on every OK and handed to ResultDelegate, so a handler
        /// that keeps the reference will see later edits.
        /// </summary>
        private AnnotationData data = new AnnotationData();

        /// <summary>
        /// The status is 1 with filled data when OK is pressed and 0 with null data when Cancel is
        /// pressed.
        /// </summary>
        public delegate void ResultHandle(int status, AnnotationData data);

        public event ResultHandle ResultDelegate;

        public delegate void DescriptionHandle(bool isChecked);

        public event DescriptionHandle DescriptionDelegate;

        public AnnotationControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A null annotation leaves every control as it is. Otherwise the option checkboxes show
        /// the annotation's values and are then disabled, so only the text and colors stay
        /// editable.
        /// </summary>
        public void InitData(SAnnotation annotation)
        {
            if (annotation != null)
            {
                this.LeaderCheck.IsChecked = annotation.GetHaveLenderLine();
                this.EnvelopeCheck.IsChecked = annotation.GetHaveEnvelope();
                this.StubCheck.IsChecked = annotation.GetHaveStub();
                this.FixedCheck.IsChecked = annotation.GetFixed();
                this.LeaderCheck.IsEnabled = false;
                this.EnvelopeCheck.IsEnabled = false;
                this.StubCheck.IsEnabled = false;
                this.FixedCheck.IsEnabled = false;
                this.AnnotationText.Text = annotation.GetText();
                if (this.EnvelopeCheck.IsChecked == true)
                {
                    SyriNex.Color tempColor = annotation.GetFrameColor();
                    // The SyriNex channels are written to the scRGB float channels, so they are
                    // taken as 0 to 1 values; for example, m_r of 1 gives a red byte of 255.
                    this.FrameColor.SelectedColor = new System.Windows.Media.Color() { ScR = tempColor.m_r, ScG = tempColor.m_g, ScB = tempColor.m_b, ScA = tempColor.m_a };
                    tempColor = annotation.GetFillColor();
                    this.FillColor.SelectedColor = new System.Windows.Media.Color() { ScR = tempColor.m_r, ScG = tempColor.m_g, ScB = tempColor.m_b, ScA = tempColor.m_a };
                }
                else
                {
                    // A color with only ScA set to 0 is fully transparent, and the code uses it
                    // throughout as the no-color value whenever there is no envelope.
                    System.Windows.Media.Color color = new System.Windows.Media.Color() { ScA = 0 };
                    this.FrameColor.IsEnabled = false;
                    this.FillColor.IsEnabled = false;
                    this.FrameColor.SelectedColor = color;
                    this.FillColor.SelectedColor = color;
                }
                this.SetOKEnable(true);
            }
        }

        private void LeaderCheck_Click(object sender, RoutedEventArgs e)
        {
            // Checking Leader also turns on Envelope and Stub, with a black frame and a white
            // fill, and it clears Fixed. The Fixed handler clears Leader in turn, so the two
            // options exclude each other.
            if (this.LeaderCheck.IsChecked == true)
            {
                this.EnvelopeCheck.IsChecked = true;
                this.EnvelopeCheck.IsEnabled = true;
                this.StubCheck.IsChecked = true;
                this.StubCheck.IsEnabled = true;
                this.FrameColor.IsEnabled = true;
                this.FillColor.IsEnabled = true;
                this.FrameColor.SelectedColor = Brushes.Black.Color;
                this.FillColor.SelectedColor = Brushes.White.Color;
                this.FixedCheck.IsChecked = false;
            }
            else
            {
                System.Windows.Media.Color color = new System.Windows.Media.Color() { ScA = 0 };
                this.EnvelopeCheck.IsChecked = false;
                this.EnvelopeCheck.IsEnabled = false;
                this.StubCheck.IsChecked = false;
                this.StubCheck.IsEnabled = false;
                this.FrameColor.IsEnabled = false;
                this.FillColor.IsEnabled = false;
                this.FrameColor.SelectedColor = color;
                this.FillColor.SelectedColor = color;
            }
            if (DescriptionDelegate != null)
            {
                // The listener receives the leader state after the dependent controls have been
                // updated.
                DescriptionDelegate(LeaderCheck.IsChecked.Value);
            }
        }

        private void FixedCheck_Click(object sender, RoutedEventArgs e)
        {
            // Checking Fixed clears Leader, Envelope and Stub. Unchecking it restores nothing, so
            // Envelope and Stub stay disabled until Leader is checked again.
            if (this.FixedCheck.IsChecked == true)
            {
                System.Windows.Media.Color color = new System.Windows.Media.Color() { ScA = 0 };
                this.LeaderCheck.IsChecked = false;
                this.EnvelopeCheck.IsChecked = false;
                this.EnvelopeCheck.IsEnabled = false;
                this.StubCheck.IsChecked = false;
                this.StubCheck.IsEnabled = false;
                this.FrameColor.IsEnabled = false;
                this.FillColor.IsEnabled = false;
                this.FrameColor.SelectedColor = color;
                this.FillColor.SelectedColor = color;
            }
            DescriptionDelegate(LeaderCheck.IsChecked.Value);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ResultDelegate(0, null);
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            string text = this.AnnotationText.Text;
            // Empty or whitespace-only text ends OK without raising any result, so the panel stays
            // open in its current state.
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text)) return;

            this.data.Text = text;
            this.data.HaveLenderLine = this.LeaderCheck.IsChecked.Value;
            this.data.HaveEnvelope = this.EnvelopeCheck.IsChecked.Value;
            this.data.HaveStub = this.StubCheck.IsChecked.Value;
            // The pickers always hold a color here, either a chosen one or the transparent
            // no-color value set when the envelope is off.
            this.data.FrameColor = this.FrameColor.SelectedColor.Value;
            this.data.FillColor = this.FillColor.SelectedColor.Value;
            this.data.Fixed = this.FixedCheck.IsChecked.Value;
            ResultDelegate(1, data);
        }

        /// <summary>
        /// This lets the host gate OK from outside. InitData also calls it to enable OK when
        /// editing an existing annotation.
        /// </summary>
        public void SetOKEnable(bool value)
        {
            this.OK.IsEnabled = value;
        }

        public void SetText(string value)
        {
            this.AnnotationText.Text = value;
        }

        private void EnvelopeCheck_Click(object sender, RoutedEventArgs e)
        {
            if (this.EnvelopeCheck.IsChecked == true)
            {
                this.FrameColor.IsEnabled = true;
                this.FillColor.IsEnabled = true;
                this.FrameColor.SelectedColor = Brushes.Black.Color;
                // The default fill chosen here is light gray, unlike the white that is set when
                // Envelope is turned on through Leader.
                this.FillColor.SelectedColor = Brushes.LightGray.Color;
            }
            else
            {
                System.Windows.Media.Color color = new System.Windows.Media.Color() { ScA = 0 };
                this.FrameColor.IsEnabled = false;
                this.FillColor.IsEnabled = false;
                this.FrameColor.SelectedColor = color;
                this.FillColor.SelectedColor = color;
            }
        }
    }
}
