/*
 * Wraps the native simulation animation manager of an SViewControl. It forwards play, pause, step
 * selection and playback-option calls to that manager, and returns a fixed fallback value (false,
 * -1, 0, null or PLAY_MODE_NONE) when no manager is attached. ReadAnimation unpacks the sares and
 * ChildrenAnimation entries of the opened model archive into a temp folder, loads the viewer's
 * animation XML into the manager, attaches the manager to the viewer and the animation API, and
 * applies the designer parameters. WriteAnimation and WriteChildAnimation write a .animation file
 * and pack it, with its sibling _sares and _ChildrenAnimation folders, into the .svlx beside it.
 * They then remove those working files. The constructor must run first, because SetView captures
 * the viewer, manager and control that the other members read.
 */
using AnimationDesignerCLI;
using M3DCLI;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;

namespace MIROVIA.SView.Base
{
    public class AnimationManager
    {
        /// <summary>
        /// Native viewer captured once in SetView; the pass-through methods that use it do nothing
        /// when it is null.
        /// </summary>
        private Viewer viewer;
        private SViewControl sviewcontrol;
        /// <summary>
        /// Manager captured at construction and used by the forwarding methods. ReadAnimation,
        /// InitAnimation, ExtractAnimation, the write methods and FindProcessByBehaviorActionID
        /// instead read SViewControl.SAManager on every call, so only they see a manager that is
        /// set on the control later.
        /// </summary>
        private CCLISimulationAnimationManager simulationAnimationManager;

        private object lockObject = new object();
        /// <summary>
        /// Public lock taken by PlayAllAnimation, StopAnimation, Continue, PauseAnimation and
        /// ClearData, so those calls do not run at the same time. Because it is public, outside
        /// code can take the same lock to coordinate with them.
        /// </summary>
        public object lockAni = new object();

        /// <summary>
        /// Refresh delegate registered with the native callback object. It doubles as the flag that
        /// stops InitAnimation from registering it twice. Holding it in a field keeps the delegate
        /// referenced for as long as this manager lives.
        /// </summary>
        private CLIUpdateViewCB _updateViewCB;
        private System.Windows.Threading.DispatcherTimer animationTimer;
        private System.Windows.Threading.DispatcherTimer nativeAnimationTimer;

        /// <summary>
        /// Only captures references. No animation data is loaded until ReadAnimation or
        /// InitAnimation is called.
        /// </summary>
        public AnimationManager(SViewControl sviewControl)
        {
            SetView(sviewControl);
        }

        /// <summary>
        /// Copies the designer parameters into the manager and the animation API. Each setter
        /// silently skips when its target is missing. It runs as the last step of ReadAnimation and
        /// InitAnimation, so the options are applied after the data has been read or initialized.
        /// </summary>
        private void InitPlayProperty(SViewControl sviewControl)
        {
            SViewDesignerParameters designerParameters = sviewControl.GetDesignerParameters();
            sviewControl.SAManager.SetLoadChildrenAnimationWhenOpen(designerParameters.IsAutoLoadChildAnimation);
            SetPlaySpeed(designerParameters.PlaySpeed);
            SetCollisionDelay((int)designerParameters.CollisionDelay);
            SetStopPlayAfterCollision(designerParameters.IsStopPlayAfterCollision);
            SetCameraPlay(designerParameters.IsPlayScene);
            SetVisiblePlay(designerParameters.IsPlayShowHide);
            SetColorPlay(designerParameters.IsPlayColor);
            SetSoundPlay(designerParameters.IsPlaySound);
            SetPlayImage(designerParameters.IsPlayPic);
            SetClipPlay(designerParameters.IsPlayClipPlane);
            SetCollisionPlay(designerParameters.IsPlayCollision);
            SetPositionPlay(designerParameters.IsPlayPosRot);
            SetShowTrochoid(designerParameters.IsShowTrochoid);
            SetAutoSave(designerParameters.IsAutoSave);
            SetAutoKeyFrameNum(designerParameters.AutoKeyFrameLength);            
        }

        private void SetView(SViewControl sviewControl)
        {
            // GetNViewer is called before any null check, so sviewControl must not be null; the ?.
            // on the next line never gets to act on a null control.
            viewer = sviewControl.GetNViewer();
            simulationAnimationManager = sviewControl?.SAManager;
            sviewcontrol = sviewControl;
        }

        /// <summary>
        /// Plays all processes forward (bReverse false) with bChangeProcess set, while holding
        /// lockAni.
        /// </summary>
        public void PlayAllAnimation()
        {
            lock (lockAni)
            {
                if (simulationAnimationManager == null)
                    return;
                simulationAnimationManager.PlayAnimation(CLIAnimationPlayMode.PLAY_MODE_ALL, false, true);
            }
        }

        /// <summary>
        /// Direct pass-through of all three arguments. Unlike PlayAllAnimation, it does not take
        /// lockAni.
        /// </summary>
        public void PlayAnimation(CLIAnimationPlayMode playMode, bool bReverse, bool bChangeProcess)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.PlayAnimation(playMode, bReverse, bChangeProcess);
        }

        public void StopAnimation()
        {
            lock (lockAni)
            {
                if (simulationAnimationManager == null)
                    return;
                simulationAnimationManager.StopAnimation();
            }
        }

        public void Continue()
        {
            lock (lockAni)
            {
                if (simulationAnimationManager == null)
                    return;
                // Resuming goes through the step manager rather than the simulation manager
                // itself.
                simulationAnimationManager.GetAnimationStepManager().Continue();
            }
        }

        public void PauseAnimation()
        {
            lock (lockAni)
            {
                if (simulationAnimationManager == null)
                    return;
                simulationAnimationManager.PauseAnimation();
            }
        }

        /// <summary>
        /// Clears the native data, detaches the manager from the animation API, then deletes
        /// working files named after ReadFilePath. For example, "D:\p\car.svlx" removes
        /// "D:\p\car_sares", "D:\p\car.animation" and "D:\p\car_image". ReadFilePath must contain a
        /// dot, or LastIndexOf returns -1 and Substring throws. DeleteDirectory rethrows IO errors,
        /// so a locked folder aborts the deletions that follow it.
        /// </summary>
        public void ClearData()
        {
            lock (lockAni)
            {
                if (simulationAnimationManager == null)
                    return;
                simulationAnimationManager.ClearData();
                sviewcontrol.AnimationAPI.SetSAManager(null); 
                if (sviewcontrol.ReadFilePath != null && sviewcontrol.ReadFilePath != "")
                {
                    string strDirectory = sviewcontrol.ReadFilePath.Substring(0, sviewcontrol.ReadFilePath.LastIndexOf('.')) + "_sares";
                    DeleteDirectory(strDirectory);

                    string strFile = sviewcontrol.ReadFilePath;
                    strFile = strFile.Remove(strFile.LastIndexOf(".")) + ".animation";
                    if (File.Exists(strFile))
                    {
                        File.Delete(strFile);
                    }

                    strDirectory = sviewcontrol.ReadFilePath.Substring(0, sviewcontrol.ReadFilePath.LastIndexOf('.')) + "_image";
                    DeleteDirectory(strDirectory);
                }
            }
        }

        public CCLIAnimationCallBack GetCLIAnimationCallBack()
        {
            if (simulationAnimationManager == null)
                return null;
            return simulationAnimationManager.GetCLIAnimationCB();
        }

        /// <summary>
        /// The ref arguments are written only when a current process exists. Otherwise they keep
        /// whatever the caller passed in, so callers should preset them, for example to -1, to
        /// detect "nothing active".
        /// </summary>
        public void GetCurrentActiveStep(ref int iProcess, ref int iStep)
        {
            if (simulationAnimationManager == null)
                return;
            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager != null)
            {
                CCLIProcess step = stepManager.GetCurrentCLIProcess();
                if (step != null)
                {
                    // iProcess receives the id of the process manager that owns the step, and
                    // iStep receives the step's own id. Together they are the pair that
                    // SetCurrentActiveStep accepts.
                    iProcess = step.GetProcessManagerID();
                    iStep = step.GetID();
                }
            }
        }

        /// <summary>
        /// Looks up the process manager by iProcess and then selects step iStep inside it. An
        /// unknown process id leaves the selection unchanged.
        /// </summary>
        public void SetCurrentActiveStep(int iProcess, int iStep)
        {
            if (simulationAnimationManager == null)
                return;
            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager != null)
            {
                CCLIProcessManager processManager = stepManager.GetCLIProcessManagerByID(iProcess);
                if (processManager != null)
                {
                    processManager.SetCurProcessByID(iStep, true, true, true);
                }
            }
        }

        public void SetCurrentActiveProcess(int iProcess)
        {
            if (simulationAnimationManager == null)
                return;

            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager != null)
            {
                // Selects a whole process manager by id; the three flags are passed through
                // unchanged.
                stepManager.SetCurProcessManagerByID(iProcess, true, true, true);
            }
        }

        public bool GetReversePlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.GetReversePlay();
        }

        public bool IsPlaying()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsPlaying();
        }

        public bool IsPauseState()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsPauseState();
        }

        public bool GetContinuousPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.GetContinuousPlay();
        }

        public void SetContinuousPlay(bool bContinuous)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetContinuousPlay(bContinuous);
        }

        public void Rewind(CLIAnimationPlayMode playMode)
        {
            if (simulationAnimationManager == null)
                return;
            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager == null)
                return;
            // Rewinds using the manager's current reverse flag, so the rewind follows the
            // direction that SetReversePlay last set.
            stepManager.Rewind(playMode, simulationAnimationManager.GetReversePlay());
        }

        public void GetCurrentObjectsInfo()
        {
            if (viewer == null)
                return;
            viewer.GetCurrentObjectsInfo();
        }

        /// <summary>
        /// Returns -1 when no manager is attached.
        /// </summary>
        public int GetCollisionDelay()
        {
            if (simulationAnimationManager == null)
                return -1;
            return simulationAnimationManager.GetCollisionDelay();
        }

        public void SetCollisionDelay(int collisionDelay)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetCollisionDelay(collisionDelay);
        }

        public bool IsStopPlayAfterCollision()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsStopPlayAfterCollision();
        }

        public void SetStopPlayAfterCollision(bool bStopPlayAfterCollision)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetStopPlayAfterCollision(bStopPlayAfterCollision);
        }

        public bool IsPlayImage()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsPlayImage();
        }

        public void SetPlayImage(bool bPlayImage)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetPlayImage(bPlayImage);
        }

        /// <summary>
        /// The auto key frame count and the auto-save flag live on the control's AnimationAPI
        /// rather than the native manager. They fall back to -1 or false when the control or API is
        /// missing.
        /// </summary>
        public int GetAutoKeyFrameNum()
        {
            if (sviewcontrol == null || sviewcontrol.AnimationAPI == null)
                return -1;
            return sviewcontrol.AnimationAPI.GetAutoKeyFrameNum();
        }

        public void SetAutoKeyFrameNum(int iAutoKeyFrameNum)
        {
            if (sviewcontrol == null || sviewcontrol.AnimationAPI == null)
                return;
            sviewcontrol.AnimationAPI.SetAutoKeyFrameNum(iAutoKeyFrameNum);
        }

        public void SetAutoSave(bool bAutoSave)
        {
            if (sviewcontrol == null || sviewcontrol.AnimationAPI == null)
                return;
            sviewcontrol.AnimationAPI.SetAutoSave(bAutoSave);
        }

        public bool GetAutoSave()
        {
            if (sviewcontrol == null || sviewcontrol.AnimationAPI == null)
                return false;
            return sviewcontrol.AnimationAPI.GetAutoSave();
        }

        public void SetClearClipPlaneStatus(bool bClearClipPlane)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetClearClipPlaneStatus(bClearClipPlane);
        }

        public bool IsClearClipPlane()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsClearClipPlane();
        }

        public bool IsCameraPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsCameraPlay();
        }

        public void SetCameraPlay(bool bCameraPlay)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetCameraPlay(bCameraPlay);
        }

        public bool IsPositionPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsPositionPlay();
        }

        public void SetPositionPlay(bool bPositionPlay)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetPositionPlay(bPositionPlay);
        }

        public bool IsVisiblePlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsVisiblePlay();
        }

        public void SetVisiblePlay(bool bVisiblePlay)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetVisiblePlay(bVisiblePlay);
        }

        public bool IsColorPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsColorPlay();
        }

        public void SetColorPlay(bool bPlayColor)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetColorPlay(bPlayColor);
        }

        public void SetReversePlay(bool bReverse)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetReversePlay(bReverse);
        }

        public bool IsClipPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsClipPlay();
        }

        public void SetClipPlay(bool bPlayClip)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetClipPlay(bPlayClip);
        }

        public bool IsSoundPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsSoundPlay();
        }

        public void SetSoundPlay(bool bPlaySound)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetSoundPlay(bPlaySound);
        }

        public bool IsCollisionPlay()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsCollisionPlay();
        }

        public bool IsShowTrochoid()
        {
            if (simulationAnimationManager == null)
                return false;
            return simulationAnimationManager.IsShowTrochoid();
        }

        public void SetShowTrochoid(bool bShowTrochoid)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetShowTrochoid(bShowTrochoid);
        }

        public void SetCollisionPlay(bool bPlayCollision)
        {
            if (simulationAnimationManager == null)
                return;
            simulationAnimationManager.SetCollisionPlay(bPlayCollision);
        }

        /// <summary>
        /// Loads the animation of the opened model. It must run after ReadFilePath is set.
        /// Extraction comes first, so the resource files exist and the manager knows the temp path
        /// before the XML is parsed. The manager is then attached to both the viewer and the API
        /// before the file path and play options are applied.
        /// </summary>
        public void ReadAnimation()
        {
            if (sviewcontrol == null)
                return;
            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager != null)
            {
                ExtractAnimation();
                Viewer nviewer = sviewcontrol.GetNViewer();
                string xmlString = nviewer.GetAnimationXMLData();
                manager.SetLoadChildrenAnimationWhenOpen(sviewcontrol.GetDesignerParameters().IsAutoLoadChildAnimation);
                // Only non-empty XML is parsed; an empty string starts fresh data instead.
                if (xmlString != "")
                {
                    manager.ReadFromData(xmlString);
                }
                else
                {
                    manager.InitData();
                }
                nviewer.SetSAManager(manager);
                if (sviewcontrol.AnimationAPI != null)
                {
                    sviewcontrol.AnimationAPI.SetSAManager(manager);
                }
                string strFilePath = sviewcontrol.ReadFilePath;
                // For "D:\p\car.svlx" this gives "D:\p\car.animation", the file that
                // WriteAnimation later produces and packs.
                strFilePath = strFilePath.Remove(strFilePath.LastIndexOf(".")) + ".animation";
                manager.SetSAFilePath(strFilePath);
                // Even XML that parsed successfully may hold no animations. In that case the name
                // is cleared and the data re-initialized, so it ends in the same state as a file
                // with no XML.
                if (!manager.HasAnimations())
                {
                    manager.SetName("");
                    manager.InitData();
                }
                manager.DeleteSpareAnimation();
                InitPlayProperty(sviewcontrol);
            }
        }

        /// <summary>
        /// Both native pointers are ignored; every update notification only repaints the control.
        /// </summary>
        public void CLIUpdateViewCallBack(IntPtr pBehaviorAction, IntPtr pInstance)
        {
            if (sviewcontrol == null)
                return;
            sviewcontrol.Refresh();
        }

        /// <summary>
        /// Sets up empty animation data for the current file without reading the archive. It
        /// attaches the manager, sets the .animation path and applies the play options the same way
        /// ReadAnimation does. It then registers the refresh callback, which ReadAnimation does not
        /// do. The _updateViewCB check keeps repeated calls from adding the callback more than
        /// once.
        /// </summary>
        public void InitAnimation()
        {
            if (sviewcontrol == null)
                return;
            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager != null)
            {
                Viewer nviewer = sviewcontrol.GetNViewer();
                manager.InitData();
                nviewer.SetSAManager(manager);
                if (sviewcontrol.AnimationAPI != null)
                {
                    sviewcontrol.AnimationAPI.SetSAManager(manager);
                }
                string strFilePath = sviewcontrol.ReadFilePath;
                strFilePath = strFilePath.Remove(strFilePath.LastIndexOf(".")) + ".animation";
                manager.SetSAFilePath(strFilePath);
                InitPlayProperty(sviewcontrol);
                CCLIAnimationCallBack animationCallBack = sviewcontrol.SAManager.GetCLIAnimationCB();
                if (_updateViewCB == null)
                {
                    _updateViewCB = new CLIUpdateViewCB(CLIUpdateViewCallBack);
                    animationCallBack.AddUpdateViewCB(_updateViewCB);
                }
            }
        }

        /// <summary>
        /// Unpacks resources from the archive at ReadFilePath. With temp folder T and file
        /// "D:\p\car.svlx", entries under "sares/" go to "T\car_sares", which yields
        /// "T\car_sares\sares\...". Entries under "ChildrenAnimation/" go to T with their prefix
        /// kept. Any error while opening or extracting is swallowed, so a file without these
        /// entries still reaches the copy step and the temp-path update.
        /// </summary>
        public void ExtractAnimation()
        {
            if (sviewcontrol == null)
                return;
            string strTempPath = sviewcontrol.GetSViewDesignerTempPath() + "\\";
            string strName = sviewcontrol.ReadFilePath.Substring(sviewcontrol.ReadFilePath.LastIndexOf('\\') + 1);
            strName = strName.Substring(0, strName.LastIndexOf('.'));
            string strSaresDir = strTempPath + strName + "_sares";
            string sRelativePath = "sares/";
            string childAniRelativePath = "ChildrenAnimation/";
            string childFilesOutputDir = strTempPath;
            try
            {
                using (Ionic.Zip.ZipFile extractzipFile = new Ionic.Zip.ZipFile(sviewcontrol.ReadFilePath, System.Text.Encoding.UTF8))
                {
                    foreach (Ionic.Zip.ZipEntry extrazipEntry in extractzipFile.Entries)
                    {
                        // 6 and 18 are the lengths of "sares/" and "ChildrenAnimation/". The
                        // strict greater-than skips the bare folder entries themselves, and the
                        // prefix comparison is case-sensitive.
                        if (extrazipEntry.FileName.Length > 6 && extrazipEntry.FileName.Substring(0, 6) == sRelativePath)
                        {
                            // Entries whose names resolve outside the output folder, such as ones
                            // containing ".." segments, are not extracted.
                            if (IsEntryInsideDirectory(strSaresDir, extrazipEntry.FileName))
                            {
                                extrazipEntry.Extract(strSaresDir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                        else if (extrazipEntry.FileName.Length > 18 && extrazipEntry.FileName.Substring(0, 18) == childAniRelativePath)
                        {
                            if (IsEntryInsideDirectory(childFilesOutputDir, extrazipEntry.FileName))
                            {
                                extrazipEntry.Extract(childFilesOutputDir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            { }

            bool bCopied = true;
            try
            {
                // Moves the extracted files up one level, from car_sares\sares into car_sares, so
                // resources sit directly under the _sares folder. If the nested folder does not
                // exist, CopyDirectory returns without error.
                CopyDirectory(strSaresDir + "//sares", strSaresDir);
            }
            catch (Exception e)
            {
                bCopied = false;
            }
            // The nested copy is removed only after a successful copy. If the copy fails, the
            // files stay where they were extracted.
            if (bCopied)
                DeleteDirectory(strSaresDir + "//sares");

            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager != null)
            {
                // Tells the manager which temp folder holds the extracted resources.
                manager.SetTempFilePath(strTempPath);
            }
        }

        /// <summary>
        /// Returns null when there is no manager or no step manager; otherwise it returns whatever
        /// the step manager creates.
        /// </summary>
        public CCLIProcessManager AddProcess(int iProcessID, string strProcessName, CCLIProcessManager parentProcessManager)
        {
            if (simulationAnimationManager == null)
                return null;
            CCLIProcessManager processManager = null;
            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager != null)
            {
                processManager = stepManager.AddProcess(iProcessID, strProcessName, parentProcessManager);
            }
            return processManager;
        }

        public CCLIProcessManager GetCurrentActiveProcess()
        {
            CCLIProcessManager processManager = null;
            if (simulationAnimationManager == null)
                return processManager;

            CCLIAnimationStepManager stepManager = simulationAnimationManager.GetAnimationStepManager();
            if (stepManager == null)
                return processManager;

            processManager = stepManager.GetCurrentCLIProcessManager();
            return processManager;
        }

        public void UpdateStepTargetList(CCLIProcess step)
        {
            if (viewer == null)
                return;
            viewer.UpdateStepTargetList(step);
        }

        public void UpdateStepTargetList(CCLIProcess step, bool bRecCamState, bool bRecInsState, bool bRecOnlySelInsState)
        {
            if (viewer == null)
                return;
            viewer.UpdateStepTargetList(step, bRecCamState, bRecInsState, bRecOnlySelInsState);
        }

        /// <summary>
        /// Returns null when no manager is attached or the step is null. parentProcess may be null
        /// here, unlike in the process-manager overload below.
        /// </summary>
        public CCLIProcess Clone(CCLIProcess step, CCLIProcessManager parentProcess)
        {
            CCLIProcess processManager = null;
            if (simulationAnimationManager == null || step == null)
                return processManager;

            processManager = step.Clone(parentProcess);
            return processManager;
        }

        public CCLIProcessManager Clone(CCLIProcessManager process, CCLIProcessManager parentProcess)
        {
            CCLIProcessManager processManager = null;
            // A null parent also makes this overload return null without cloning.
            if (simulationAnimationManager == null || process == null || parentProcess == null)
                return processManager;

            processManager = process.Clone(parentProcess);
            return processManager;
        }

        public float GetPlaySpeed()
        {
            if (simulationAnimationManager == null)
                return 0;
            return simulationAnimationManager.GetAnimationPlaySpeed();
        }

        public void SetPlaySpeed(double playSpeed)
        {
            if (simulationAnimationManager == null)
                return;
            // The double speed is narrowed to float for the native call.
            simulationAnimationManager.SetAnimationPlaySpeed((float)playSpeed);
        }

        /// <summary>
        /// Returns the play mode as the int value of CLIAnimationPlayMode, or PLAY_MODE_NONE when
        /// either manager is missing.
        /// </summary>
        public int GetPlayMode()
        {
            if (simulationAnimationManager == null || simulationAnimationManager.GetAnimationStepManager() == null)
                return (int)CLIAnimationPlayMode.PLAY_MODE_NONE;
            return (int)simulationAnimationManager.GetAnimationStepManager().GetPlayMode();
        }

        public void SetPlayMode(int iPlayMode)
        {
            if (simulationAnimationManager == null || simulationAnimationManager.GetAnimationStepManager() == null)
                return;
            // Any int is cast to CLIAnimationPlayMode without checking that it names a defined
            // member.
            simulationAnimationManager.GetAnimationStepManager().SetPlayMode((CLIAnimationPlayMode)iPlayMode);
        }

        /// <summary>
        /// For "D:\p\car.svlx" this writes "D:\p\car.animation" and packs it, with "D:\p\car_sares"
        /// and "D:\p\car_ChildrenAnimation", into "D:\p\car.svlx". Only on success are those two
        /// folders deleted. On failure it returns false and leaves them in place. The path must
        /// contain a dot.
        /// </summary>
        public bool WriteAnimation(string strAnimationPath)
        {
            bool bSuccessful = false;
            if (sviewcontrol == null)
                return bSuccessful;
            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager != null)
            {
                int iIndex = strAnimationPath.LastIndexOf('.');
                strAnimationPath = strAnimationPath.Substring(0, iIndex) + ".animation";
                manager.WriteToFile(strAnimationPath);

                bSuccessful = AddAnimationToSVLX(strAnimationPath) == 0;
                if (!bSuccessful)
                    return bSuccessful;
                // iIndex is still valid here because the new path keeps the same prefix up to the
                // dot.
                string strSaresDir = strAnimationPath.Substring(0, iIndex);
                strSaresDir += "_sares";
                DeleteDirectory(strSaresDir);
                
                string strChildAnimationDirDir = strSaresDir.Replace("_sares", "_ChildrenAnimation");
                DeleteDirectory(strChildAnimationDirDir);
            }
            return bSuccessful;
        }

        /// <summary>
        /// Saves only the child animation attached to one instance. The instance's placement path
        /// is converted to the animation form and matched against the step manager's child
        /// animations. If no child animation matches, nothing is written and false is returned.
        /// Otherwise packing and cleanup work as in WriteAnimation.
        /// </summary>
        public bool WriteChildAnimation(string strInsPlcPath, string strAnimationPath)
        {
            bool bSuccessful = false;
            if (sviewcontrol == null)
                return bSuccessful;
            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager != null)
            {
                CCLIProcessManager childPlm = null;
                string tempPlcPath = sviewcontrol.AnimationAPI.ConvertPlcPathToSAPlcPath(strInsPlcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                if (tempPlcPath.Length > 6 && tempPlcPath.Contains("PLCID:"))
                {
                    // Drops the first six characters, the length of "PLCID:", leaving the bare
                    // placement path that the step manager looks up.
                    tempPlcPath = tempPlcPath.Substring(6);
                }
                childPlm = manager.GetAnimationStepManager().GetChildAnimationByPlcPath(tempPlcPath);
                if (childPlm != null)
                {
                    int iIndex = strAnimationPath.LastIndexOf('.');
                    strAnimationPath = strAnimationPath.Substring(0, iIndex) + ".animation";

                    childPlm.SaveAs(strAnimationPath);

                    bSuccessful = AddAnimationToSVLX(strAnimationPath) == 0;
                    if (!bSuccessful)
                        return bSuccessful;
                    string strSaresDir = strAnimationPath.Substring(0, iIndex);
                    strSaresDir += "_sares";
                    DeleteDirectory(strSaresDir);

                    string strChildAnimationDirDir = strSaresDir.Replace("_sares", "_ChildrenAnimation");
                    DeleteDirectory(strChildAnimationDirDir);
                }
            }
            return bSuccessful;
        }

        /// <summary>
        /// Resolves the entry against baseDir and checks that the result stays under it. For base
        /// "T\car_sares", "sares/a.png" resolves to "T\car_sares\sares\a.png" and passes, while
        /// "../x" resolves to "T\x" and fails.
        /// </summary>
        private static bool IsEntryInsideDirectory(string baseDir, string entryName)
        {
            try
            {
                // The trailing separator stops a sibling folder such as "T\car_sares2" from
                // matching the prefix "T\car_sares".
                string fullBase = Path.GetFullPath(baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string fullTarget = Path.GetFullPath(Path.Combine(baseDir, entryName));
                return fullTarget.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Any path-resolution error, for example invalid characters, is treated as
                // outside, so the entry is skipped.
                return false;
            }
        }

        /// <summary>
        /// A missing folder is a no-op. Otherwise the folder is deleted recursively, and any
        /// failure is rethrown to the caller unchanged.
        /// </summary>
        private void DeleteDirectory(string srcPath)
        {
            if (!Directory.Exists(srcPath))
                return;
            try
            {
                Directory.Delete(srcPath, true);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Recursively copies srcdir into desdir, creating folders as needed and overwriting
        /// existing files. A missing source returns without copying. Names are split on
        /// backslashes, so the paths are expected to use Windows separators. Errors are rethrown;
        /// ExtractAnimation catches them and skips the cleanup.
        /// </summary>
        private void CopyDirectory(string srcdir, string desdir)
        {
            if (!Directory.Exists(srcdir))
                return;
            try
            {
                if (!Directory.Exists(desdir))
                {
                    Directory.CreateDirectory(desdir);
                }

                string[] tmp = Directory.GetFileSystemEntries(srcdir);
                foreach (string file in tmp)
                {
                    if (Directory.Exists(file))
                    {
                        string strDesPath = desdir + "\\" + file.Substring(file.LastIndexOf("\\") + 1);
                        if (!Directory.Exists(strDesPath))
                        {
                            Directory.CreateDirectory(strDesPath);
                        }
                        CopyDirectory(file, strDesPath);
                    }
                    else
                    {
                        string srcfileName = file.Substring(file.LastIndexOf("\\") + 1); //取文件名
                        srcfileName = desdir + "\\" + srcfileName; //把文件名追加到目标目录的尾部，组成带文件的目标详细目录
                        if (!Directory.Exists(desdir))
                        {
                            Directory.CreateDirectory(desdir);
                        }
                        File.Copy(file, srcfileName, true); //复制文件
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns 0 on success or -1 on any exception. It opens the .svlx that shares the
        /// animation file's base name. If the .animation file does not exist, the archive is not
        /// touched and 0 is still returned. The loose .animation file is deleted only after the
        /// archive has been saved without error.
        /// </summary>
        private int AddAnimationToSVLX(string strAniPath)
        {
            int iret = 0;
            int index = strAniPath.LastIndexOf('.');
            string oldZipFilePath = strAniPath.Substring(0, index) + ".svlx";
            try
            {
                using (Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile(oldZipFilePath, System.Text.Encoding.UTF8))
                {
                    if (File.Exists(strAniPath))
                    {
                        // Removes any earlier .animation entry first, so the archive ends up with
                        // exactly one, the one added next.
                        RemoveFile(zipFile, "animation");
                        zipFile.AddFile(strAniPath, "./");
                        index = strAniPath.LastIndexOf('.');
                        string strSaresDir = strAniPath.Substring(0, index);
                        strSaresDir += "_sares";
                        if (Directory.Exists(strSaresDir))
                        {
                            // Stored under "sares" because ExtractAnimation looks for entries with
                            // the "sares/" prefix when reading the file back.
                            zipFile.AddDirectory(strSaresDir, @"./sares");
                        }

                        string strChildAnimationDir = strSaresDir.Replace("_sares", "_ChildrenAnimation");
                        if (Directory.Exists(strChildAnimationDir))
                        {
                            // Stored under "ChildrenAnimation", the prefix ExtractAnimation
                            // matches to restore child animations into the temp folder.
                            zipFile.AddDirectory(strChildAnimationDir, @"./ChildrenAnimation");
                        }
                        zipFile.Save();
                    }
                }
            }
            catch (Exception e)
            {
                iret = -1;
                return iret;
            }
            File.Delete(strAniPath);

            return iret;
        }

        /// <summary>
        /// 将表示Unicode字符的字符串转为UTF8字符串
        /// </summary>
        /// <param name="strUnicode"></param>
        /// <returns></returns>
        private string UnicodeToUTF8(string strUnicode)
        {
            Encoding utf8 = Encoding.UTF8;
            Encoding unicode = Encoding.Unicode;
            byte[] unicodeBytes = unicode.GetBytes(strUnicode);
            byte[] utf8Bytes = Encoding.Convert(unicode, utf8, unicodeBytes);
            return Encoding.Default.GetString(utf8Bytes);
        }

        public void ZipFile(string srcZipFileDir, string DestZipFileAssress)
        {
            try
            {
                //生成新的svlx
                using (Ionic.Zip.ZipFile zipFile = new Ionic.Zip.ZipFile())
                {
                    zipFile.Save(DestZipFileAssress);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 从zip文件中移除指定扩展名的文件
        /// </summary>
        /// <param name="zipFile"></param>
        /// <param name="fileExt"></param>
        private void RemoveFile(Ionic.Zip.ZipFile zipFile, string fileExt)
        {
            // Compares the text after the last dot, case-sensitively, so "car.animation" matches
            // "animation" but "sares/a.png" does not. A name with no dot is compared as a whole.
            ICollection<Ionic.Zip.ZipEntry> zipFiles = zipFile.Entries;
            List<Ionic.Zip.ZipEntry> removeZipFiles = new List<Ionic.Zip.ZipEntry>();
            foreach (var zip in zipFiles)
            {
                if (zip.FileName.Substring(zip.FileName.LastIndexOf('.') + 1, zip.FileName.Length - zip.FileName.LastIndexOf('.') - 1) == fileExt)
                {
                    removeZipFiles.Add(zip);
                }
            }
            // Entries are removed in a second loop because removing them while enumerating Entries
            // would change the collection during the first loop.
            foreach (Ionic.Zip.ZipEntry file in removeZipFiles)
            {
                zipFile.RemoveEntry(file);
            }
        }

        /// <summary>
        /// Hands the model to the viewer; nothing happens without a viewer.
        /// </summary>
        public void AddModelInitAniList(SModel model)
        {
            if (viewer == null)
                return;
            viewer.AddModelInitAniList(model);
        }

        public string GetStepNameByBehaviorActionID(int iBehaviorActionID)
        {
            // Returns null when no process has that id, because ?. stops before GetName.
            return FindProcessByBehaviorActionID(iBehaviorActionID)?.GetName();
        }

        /// <summary>
        /// Behavior action ids are looked up through the step manager's animation-id search. Null
        /// is returned when the control, manager or step manager is missing, or when nothing
        /// matches.
        /// </summary>
        public CCLIProcess FindProcessByBehaviorActionID(int iBehaviorActionID)
        {
            CCLIProcess process = null;
            CCLISimulationAnimationManager manager = sviewcontrol?.SAManager;
            if (manager == null || manager.GetAnimationStepManager() == null)
                return process;
            process = manager.GetAnimationStepManager().FindProcessByAnimationID(iBehaviorActionID);
            return process;
        }

        /// <summary>
        /// Listener contract for animation task events. Each of the four callbacks receives the
        /// sender and the task as plain objects.
        /// </summary>
        public interface IAnimatinTaskListener
        {
            void OnExecute(Object sender, Object task);

            void OnStopTask(Object sender, Object task);

            void OnTick(Object sender, Object task);

            void OnActive(Object sender, Object task);
        }
    }
}
