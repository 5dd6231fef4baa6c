/*
 * A WPF panel that gathers hotspot settings from the user and hands them back through resultEvent.
 * At construction it fills combo boxes, each starting with a localized "none" entry at index 0:
 * model views, animation processes from the animation step manager's process tree, a step list,
 * and voice files found in the designer temp Voice folder. Selection handlers resolve the chosen
 * names to view, process and step objects by name matching. The OK button copies the name,
 * description and resolved IDs into one SHotSpot, using -1 or "" for "none". OK and close report
 * code 1 and cancel reports 0, each with that same SHotSpot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using M3DCLI;
using MIROVIA.SView;

namespace MIROVIA.SViewDesigner.HotSpotCommand
{
    /// <summary>
    /// CreateHotSpot.xaml 的交互逻辑
    /// </summary>
    public partial class CreateHotSpot : System.Windows.Controls.UserControl
    {
        #region 构造函数
        private MIROVIA.SView.Base.SViewControl _sviewControl=null;
        /// <summary>
        /// A single instance is reused across clicks. Each OK overwrites its fields, while close
        /// and cancel pass it on unchanged.
        /// </summary>
        private MIROVIA.SView.SViewExtension.HotSpot.SHotSpot hotspotData = new MIROVIA.SView.SViewExtension.HotSpot.SHotSpot();
        /// <summary>
        /// sviewControl is dereferenced here for the animation step manager, so it must be non-null
        /// for construction to succeed.
        /// </summary>
        public CreateHotSpot(MIROVIA.SView.Base.SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            animationManager = _sviewControl.SAManager.GetAnimationStepManager();
            InitializeComponent();
            InitControl();
        }

        /// <summary>
        /// 初始化界面控件
        /// </summary>
        private void InitControl()
        {
            if (_sviewControl == null)
            {
                return;
            }
            // Index 0 holds "none" in every combo box, and buttonOK treats index 0 as no
            // selection.
            comboBoxView.Items.Add(MIROVIA.SView.Base.Utils.ControlResource.FindString("none"));
            foreach (SModelView modelView in _sviewControl.ModelViewManager.GetViews())
            {
                comboBoxView.Items.Add(modelView.GetName());
            }
            comboBoxView.SelectedIndex = 0;
            comboBoxAnimationProcess.Items.Add(MIROVIA.SView.Base.Utils.ControlResource.FindString("none"));
            comboBoxAnimation.Items.Add(MIROVIA.SView.Base.Utils.ControlResource.FindString("none"));
            // Only top-level process managers are iterated here; GetProcess recurses into their
            // children.
            int processCount = animationManager.GetCLIProcessManagerCount();
            for (int i = 0; i < processCount; i++)
            {
                AnimationDesignerCLI.CCLIProcessManager processManager = animationManager.GetCLIProcessManagerByIndex(i);
                GetProcess(processManager);
            }
            comboBoxAnimationProcess.SelectedIndex = 0;
            comboBoxAnimation.SelectedIndex = 0;
            comboBoxVoice.Items.Add(MIROVIA.SView.Base.Utils.ControlResource.FindString("none"));
            // The Voice folder is created when missing so that listing it does not fail.
            string voicePath = _sviewControl.GetSViewDesignerTempPath() + "\\Voice";
            if (!Directory.Exists(voicePath))
            {
                Directory.CreateDirectory(voicePath);
            }

            // Errors while listing are ignored, which leaves only the "none" entry.
            try
            {
                string[] files = Directory.GetFiles(voicePath);
                foreach (string s in files)
                {
                    string tempstring = s.ToString();
                    // Keeps the text after the last backslash; for example, "C:\a\Voice\intro.wav"
                    // becomes "intro.wav".
                    tempstring = tempstring.Substring(tempstring.LastIndexOf('\\') + 1, tempstring.Length - tempstring.LastIndexOf('\\') - 1);
                    comboBoxVoice.Items.Add(tempstring);                   
                }
            }
            catch
            {
            }
            comboBoxVoice.SelectedIndex = 0;
        }
        #endregion 构造函数
        #region 公共事件
        //事件
        public event PassResultHandler resultEvent;
        #endregion 公共事件

        private void buttonclose_Click(object sender, RoutedEventArgs e)
        {
            // Reports 1 like OK but reads neither the text boxes nor the selections, so
            // hotspotData keeps its previous values. resultEvent is raised with no null check, so
            // a handler must be attached first.
            resultEvent(this, 1, hotspotData);
          
        }

        private void Window_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Finds the merged dictionary whose Source string equals the argument, then removes and
        /// re-adds it so it ends up last. WPF looks keys up from the last merged dictionary first,
        /// so that dictionary's strings take priority.
        /// </summary>
        public static void LoadLangage(string requestedCulture)
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }

            ResourceDictionary requestedResourceDictionary = dictionaryList.FirstOrDefault<ResourceDictionary>(d => d.Source.OriginalString.Equals(requestedCulture));
            Application.Current.Resources.MergedDictionaries.Remove(requestedResourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(requestedResourceDictionary);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Code 0 marks cancellation; hotspotData is passed unchanged.
            resultEvent(this, 0, hotspotData);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            hotspotData.name = textBoxHotspotName.Text;
            hotspotData.describe = textBoxHotspotDescription.Text;
            // A model view ID is stored only when both a non-"none" index is selected and the
            // selection handler resolved a view; otherwise -1 is stored.
            if(comboBoxView.SelectedIndex!=0 && modelVIew!=null)
            {
                hotspotData.modelViewID = modelVIew.GetID();
            }
            else
            {
                hotspotData.modelViewID = -1;
            }
            if (comboBoxAnimationProcess.SelectedIndex != 0 && AnimationProcess!=null)
            {
                hotspotData.AnimationProcessID = AnimationProcess.GetID();
            }
            else
            {
                hotspotData.AnimationProcessID = -1;
            }
            if (comboBoxAnimation.SelectedIndex != 0 && AnimationStep != null)
            {
                hotspotData.AnimationStepID = AnimationStep.GetID();
            }
            else
            {
                hotspotData.AnimationStepID = -1;
            }
            if(comboBoxVoice.SelectedIndex!=0)
            {
                // SelectedValue is the file-name string exactly as it was added to Items.
                hotspotData.voiceFileName = comboBoxVoice.SelectedValue.ToString();                
            }
            else
            {
                hotspotData.voiceFileName = "";
            }
            resultEvent(this, 1, hotspotData);
        }

        private void buttonVoiceFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            string allSupportedFormats = MIROVIA.SView.Base.Utils.ControlResource.FindString("AllSupportedFormats");
            string files = MIROVIA.SView.Base.Utils.ControlResource.FindString("File");
            string otherFiles = MIROVIA.SView.Base.Utils.ControlResource.FindString("OtherFiles");
            string allFiles = MIROVIA.SView.Base.Utils.ControlResource.FindString("AllFiles");
            // Builds three filter entries: all supported formats (mp3 and wav), mp3 only and wav
            // only. FilterIndex 1 selects the first of them.
            dialog.Filter = string.Format("{0}(*.mp3;*.wav)|*.mp3;*.wav|mp3 {1}(*.mp3)|*.mp3|wav {1}(*.wav)|*.wav", allSupportedFormats, files);
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                string filename = dialog.SafeFileName;
                string file = dialog.FileName;

                string path = null;
                // Builds the copy folder from the model file path without its extension; for
                // example, "D:\m\part.svl" gives "D:\m\part_hotspotres".
                path = _sviewControl.ReadFilePath.Substring(0, _sviewControl.ReadFilePath.LastIndexOf('.')) + "_hotspotres";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string copyPath = path + "\\" + filename;

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                try
                {
                    // Passing true overwrites a file of the same name already in the folder.
                    System.IO.File.Copy(file, copyPath, true);
                }
                catch (System.IO.IOException)
                {
                    // An IOException is tolerated only when the target file already exists;
                    // otherwise nothing is added. Other exception types are not caught here.
                    if (!File.Exists(copyPath))
                    {
                        return;
                    }
                }

                // The file is added by name only, so picking a name that is already listed adds a
                // second entry.
                comboBoxVoice.Items.Add(filename);
                comboBoxVoice.SelectedValue = filename;
            }

        }

        private void comboBoxAnimationProcess_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the process rebuilds the step list from just "none" and clears
            // AnimationProcess before the whole tree is searched again.
            comboBoxAnimation.Items.Clear();
          
            comboBoxAnimation.Items.Add(MIROVIA.SView.Base.Utils.ControlResource.FindString("none"));
            comboBoxAnimation.SelectedIndex = 0;
            AnimationProcess = null;
            int processCount = animationManager.GetCLIProcessManagerCount();
            for (int i = 0; i < processCount; i++)
            {
                AnimationDesignerCLI.CCLIProcessManager processManager = animationManager.GetCLIProcessManagerByIndex(i);
                TraverseProcess(processManager);
            }
        }

        private void comboBoxAnimationStep_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The step is resolved afresh on each change and stays null unless a process is
            // selected and a step name matches.
            AnimationStep = null;
            if (AnimationProcess!=null)
            {                
                FindStep(AnimationProcess);                
            }
        }

        /// <summary>
        /// Set by the selection handlers and null when nothing matches. buttonOK reads their IDs.
        /// </summary>
        public AnimationDesignerCLI.CCLIProcessManager AnimationProcess;
        public AnimationDesignerCLI.CCLIProcess AnimationStep;
        public M3DCLI.SModelView modelVIew;
        /// <summary>
        /// Assigned in the constructor and used to walk the process tree.
        /// </summary>
        public AnimationDesignerCLI.CCLIAnimationStepManager animationManager;


        private void comboBoxView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            modelVIew = null;
            // Matches by name, so the last view with the selected name wins. The "none" entry
            // matches only a view that carries that same name.
            foreach(M3DCLI.SModelView view in _sviewControl.ModelViewManager.GetViews())
            {
                if(view.GetName()==comboBoxView.SelectedValue.ToString())
                {
                    modelVIew = view;
                }
            }
        }

        /// <summary>
        /// Adds names depth-first, parent before children. For example, A with children B (which
        /// has child D) and C gives A, B, D, C.
        /// </summary>
        private void GetProcess(AnimationDesignerCLI.CCLIProcessManager process)
        {
            this.comboBoxAnimationProcess.Items.Add(process.GetName());
            int numberofchild = process.GetChildProcessManagerCount();
            if(numberofchild>0)
            {
                for (int i = 0; i < numberofchild; i++)
                {
                    AnimationDesignerCLI.CCLIProcessManager childProcessManager = process.GetChildProcessManagerByIndex(i);
                    GetProcess(childProcessManager);
                }
            }
        }

        /// <summary>
        /// Walks every manager in the tree and compares its name with the selected process. When
        /// names repeat, the last match in walk order becomes AnimationProcess, and the steps of
        /// every match are appended.
        /// </summary>
        private void TraverseProcess(AnimationDesignerCLI.CCLIProcessManager processManager)
        {
            string processName = processManager.GetName();
            if (processManager.GetName() == comboBoxAnimationProcess.SelectedValue.ToString())
            {
                AnimationProcess = processManager;
                SelectProcess(processManager);
            }
            if (processManager.GetChildProcessManagerCount() > 0)
            {
              
                for (int j = 0; j < processManager.GetChildProcessManagerCount(); j++)
                {
                    AnimationDesignerCLI.CCLIProcessManager childProcessManager = processManager.GetChildProcessManagerByIndex(j);
                    TraverseProcess(childProcessManager);
                }
            }
        }
       
        /// <summary>
        /// Adds the names of this manager's processes, then recurses, so steps of all descendant
        /// managers are listed too.
        /// </summary>
        private void SelectProcess(AnimationDesignerCLI.CCLIProcessManager processManager)
        {
            for (int k = 0; k < processManager.GetProcessCount(); k++)
                {
                    AnimationDesignerCLI.CCLIProcess process = processManager.GetProcessByIndex(k);                   
                    comboBoxAnimation.Items.Add(process.GetName());
                }          
            if (processManager.GetChildProcessManagerCount() > 0)
            {
                for (int i = 0; i < processManager.GetChildProcessManagerCount(); i++)
                {
                    AnimationDesignerCLI.CCLIProcessManager childProcessManager = processManager.GetChildProcessManagerByIndex(i);
                    SelectProcess(childProcessManager);
                }
            }
        }

        /// <summary>
        /// Searches the whole subtree of AnimationProcess, and the last process with a matching
        /// name wins. The ?. gives null when no step is selected, so nothing matches.
        /// </summary>
        private void FindStep(AnimationDesignerCLI.CCLIProcessManager processManager)
        {           
            int count = processManager.GetProcessCount();
                for (int i = 0; i < count; i++)
                {
                    AnimationDesignerCLI.CCLIProcess process = processManager.GetProcessByIndex(i);
                    if (process != null)
                    {                       
                        if (process.GetName() == comboBoxAnimation.SelectedValue?.ToString())
                        {
                            string name = process.GetName();
                            AnimationStep = process;
                        }
                    }
                }

            if (processManager.GetChildProcessManagerCount() > 0)
            {                
                for (int j = 0; j < processManager.GetChildProcessManagerCount(); j++) 
                {
                    AnimationDesignerCLI.CCLIProcessManager childProcessManager = processManager.GetChildProcessManagerByIndex(j);
                    FindStep(childProcessManager);
                }
            }
        }
    }
}
