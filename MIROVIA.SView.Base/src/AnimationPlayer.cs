/*
 * Drives step-by-step playback of the animation loaded in the native viewer. OpenFile asks the
 * viewer to open a ".sa" file, and SetupTasks flattens its processes and steps into two lists. The
 * play methods fill workTaskList with steps, and ExecuteTaskList starts two dispatcher timers. The
 * 100 ms timer runs HandlerTask.Execute, which starts queued steps one at a time and reports them
 * to the listeners; the 10 ms timer lets the viewer advance and redraws the control. Each control
 * method first calls CloseTaskList, and pausePos carries a step-level percent from Pause or
 * SetPercent into the next started step.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using M3DCLI;

namespace MIROVIA.SView.Base
{
    public class AnimationPlayer
    {
        public List<SAnimationTask> GetAnimationTasksWithProcess()
        {
            return _animationTasksWithProcess;
        }

        /// <summary>
        /// The list is kept by reference, not copied, so ClearData later clears the caller's list
        /// in place.
        /// </summary>
        public void SetAnimationTasksWithProcess(List<SAnimationTask> animationTasksWithProcess)
        {
            _animationTasksWithProcess = animationTasksWithProcess;
        }

        private M3DCLI.Viewer viewer;
        private SViewControl sviewControl;
        /// <summary>
        /// Holds each process followed by its own steps, in viewer order; GetAllProcess, GetProcess
        /// and GetActiveTaskWithProcessIndex read it.
        /// </summary>
        private List<SAnimationTask> _animationTasksWithProcess = new List<SAnimationTask>();
        /// <summary>
        /// Holds only steps; it is the playback order and the basis of all percent math, and
        /// Play(List) and wearing-part mode replace its contents.
        /// </summary>
        private List<SAnimationTask> _animationTasks = new List<SAnimationTask>();
        private SAnimationTask _activeTask;
        private float _speed = 1f;

        /// <summary>
        /// Shared by the public play controls and HandlerTask.Execute; C# locks are re-entrant, so
        /// nested calls on one thread, such as PlayNextAll into PlayAll, do not block.
        /// </summary>
        private object lockObject = new object();

        private readonly List<IAnimatinTaskListener> _animatinTaskListeners = new List<IAnimatinTaskListener>();


        /// <summary>
        /// When true, PlayNextAll plays sWearingPartAnimationTaskList instead of the steps read
        /// from the file; ClearData resets it to false.
        /// </summary>
        private bool isSWearingPartAnimation ;
        private List<SAnimationTask> sWearingPartAnimationTaskList = new List<SAnimationTask>();

        /// <summary>
        /// Queue of steps waiting to play, consumed from the front by HandlerTask.Execute.
        /// </summary>
        private List<SAnimationTask> workTaskList = new List<SAnimationTask>();
        private DispatcherTimer animationTimer;
        private DispatcherTimer nativeAnimationTimer;
        private int _priPercent = -1;

        public AnimationPlayer(SViewControl sviewControl)
        {
            // The field initializer of _handlerTask runs before this body, so its back-reference
            // can be set here.
            _handlerTask.SetManager(this);
            SetView(sviewControl);
        }

		#region 方法

		private void SetView(SViewControl sviewControl)
		{
            viewer = sviewControl.GetNViewer();
            this.sviewControl = sviewControl;
		}

        public bool isSWearingPartAni()
        {
            return isSWearingPartAnimation;
        }

        public void SetSWearingPartAni(bool sWearingPartAni)
        {
            isSWearingPartAnimation = sWearingPartAni;
        }

		/// <summary>
		/// 功能：添加事件监听对象
		/// </summary>
		public bool AddTaskListener(IAnimatinTaskListener listener)
		{
			bool result = false;
			// Null and already registered listeners are rejected, so each listener gets each event
			// once; the result says whether it was added.
			if (listener != null && !this._animatinTaskListeners.Contains(listener))
			{
				this._animatinTaskListeners.Add(listener);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// 功能：清除所有事件对象
		/// </summary>
		public bool ClearTaskListeners()
		{
			this._animatinTaskListeners.Clear();
			return true;
		}

		/// <summary>
		/// 移除事件监听对象
		/// </summary>
		public bool RemoveTaskListeners(IAnimatinTaskListener listener)
		{
			bool result = false;
			// Returns false for null or a listener that was never added.
			if (listener != null && this._animatinTaskListeners.Contains(listener))
			{
				this._animatinTaskListeners.Remove(listener);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// 获取文件名
		/// </summary>
		public string GetFile()
		{
			string s3dFile = sviewControl.ReadFilePath;
			string aviFile = null;
			if (s3dFile != null)
			{
				// Swaps the extension of the model path, e.g. "models/part.s3d" gives
				// "models/part.sa"; without a model path the result is null.
				aviFile = s3dFile.Remove(s3dFile.LastIndexOf(".")) + ".sa";
			}
			return aviFile;
		}

		/// <summary>
		/// 判断是否存在动画
		/// </summary>
		public bool HasAnimation()
		{
			return this._animationTasks.Count > 0;
		}

		/// <summary>
		/// 关闭动画文件
		/// </summary>
		public bool CloseFile()
		{
			ClearData();
			return true;
		}


        /// <summary>
        /// 打开动画文件
        /// </summary>
		         public bool OpenFile()
		         {
			         return OpenFile(GetFile());
		         }

        /// <summary>
        /// 打开动画文件
        /// </summary>
		public bool OpenFile(string avifilePath)
		{
			bool result = false;
			// Clearing happens before the open is tried, so a failed open or null path still
			// leaves the player empty.
			ClearData();
			if (avifilePath == null || !this.viewer.AnimationOpen(avifilePath))
			{
				result = false;
			}
			else
			{
				SetupTasks();
				result = true;
			}
			return result;
		}


		private void ClearData()
        {
            // CloseTaskList runs first so the old active step is paused before SetActiveTask(null)
            // drops it; listeners get OnActive with null.
            CloseTaskList();
            isSWearingPartAnimation = false;
            _animationTasks.Clear();
            _animationTasksWithProcess.Clear();
            SetActiveTask(null);
            pausePos = 0;
            temPausePos = 0;
        }


		/*
		 * 这里会用到动画文件的结构部分
		 */
		private void SetupTasks()
		{
			// Example: process P with steps S1 and S2 gives [P, S1, S2] in
			// _animationTasksWithProcess and [S1, S2] in _animationTasks.
			ClearData();
			foreach (SAnimationProcess process in viewer.AnimationGetInfo())
			{
				_animationTasksWithProcess.Add(process);
				foreach (SAnimationStep step in process.GetStepList())
				{
					_animationTasks.Add(step);
					_animationTasksWithProcess.Add(step);
				}
			}
		}


		/// <summary>
		/// 获得所有动画任务
		/// </summary>
		public List<SAnimationTask> GetAnimationTasks()
		{
			return _animationTasks;
		}

		public void SetAnimationTasks(List<SAnimationTask> animationTasks)
		{
			_animationTasks = animationTasks;
		}

		public SAnimationTask GetTask(int pos)
		{
			SAnimationTask task = null;
			if (pos >= 0 && pos < _animationTasks.Count())
			{
				// Out-of-range positions yield null instead of throwing.
				task = _animationTasks.ElementAt(pos);
			}
			return task;
		}

		public bool IsSingleAnimation()
		{
			// An empty list also counts as single.
			bool isSingle = true;
			if (GetAnimationTasks().Count() > 1)
			{
				isSingle = false;
			}
			return isSingle;
		}

		/// <summary>
		/// 获取当前活动任务
		/// </summary>
		public SAnimationTask GetActiveTask()
		{
			return _activeTask;
		}

		/// <summary>
		/// 获取当前活动任务的索引
		/// </summary>
		public int GetActiveTaskIndex()
		{
			// Gives -1 when nothing is active or the active task is not in the current step list.
			return _animationTasks.IndexOf(_activeTask);
		}

		public int GetActiveTaskWithProcessIndex()
		{
			// With [P, S1, S2], an active S1 gives 1 here but 0 from GetActiveTaskIndex.
			return _animationTasksWithProcess.IndexOf(_activeTask);
		}

		/// <summary>
		/// 设置活动任务
		/// </summary>
		public void SetActiveTask(SAnimationTask activeTask)
		{
			_activeTask = activeTask;
			// Listeners are called synchronously on every call, even for null or an unchanged
			// task.
			foreach (IAnimatinTaskListener listener in this._animatinTaskListeners)
			{
				listener.OnActive(this, _activeTask);
			}
		}

		private HandlerTask _handlerTask = new HandlerTask();
		private bool _autoWalkCamera = true;

		/// <summary>
		/// 动画工作时钟
		/// </summary>
		private void AnimationTask1(object sender, EventArgs e)
		{
			_handlerTask.Execute();
		}

        /// <summary>
        /// 原生动画绘制时钟
        /// </summary>
        private void NativeAnimationTickTask(object sender, EventArgs e)
        {
            // Lets the viewer advance its own animation, then forces the control to redraw.
            viewer.AnimationOnTimerTick();
            sviewControl.Refresh();
        }


		private void ExecuteTaskList()
		{
			// This flag is what lets Execute consume the queue; CloseTaskList clears it again.
			_handlerTask.canBegin = true;
			// Timers are created only when missing; later calls only set canBegin, and StopPlayer
			// is what stops and drops them.
			if (animationTimer == null)
			{
                animationTimer = new DispatcherTimer();
                animationTimer.Tick += new System.EventHandler(AnimationTask1);
                animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                animationTimer.Start();

                nativeAnimationTimer = new DispatcherTimer();
                nativeAnimationTimer.Tick += new System.EventHandler(NativeAnimationTickTask);
                nativeAnimationTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
                nativeAnimationTimer.Start();
			}
		}

		#endregion

		#region 动画API

		public List<SAnimationProcess> GetAllProcess()
		{
			List<SAnimationProcess> processs = new List<SAnimationProcess>();
			foreach (SAnimationTask task in _animationTasksWithProcess)
			{
				if (task is SAnimationProcess)
				{
					processs.Add(task as SAnimationProcess);
				}
			}
			return processs;
		}

		public SAnimationStep GetAniStep(int processID, int stepID)
		{
			SAnimationStep task = null;
			// Searches only the steps of the given process and returns null when no step has
			// stepID.
			List<SAnimationTask> processTasks = FilterTasks(processID);
			foreach (SAnimationTask item in processTasks)
			{
				if (item is SAnimationStep)
				{
					SAnimationStep step = item as SAnimationStep;
					if (step.GetId() == stepID)
					{
						task = step;
						break;
					}
				}
			}
			return task;
		}

		public List<SAnimationTask> FilterTasks(int processId)
		{
			List<SAnimationTask> tasks = new List<SAnimationTask>();
			foreach (SAnimationTask item in _animationTasks)
			{
				if (item is SAnimationStep)
				{
					SAnimationStep step = item as SAnimationStep;
					if (step.GetProcessId() == processId)
					{
						tasks.Add(step);
					}
				}
			}
			return tasks;
		}

		/// <summary>
		/// 判断动画是否是播放状态
		/// </summary>
		public bool IsPlaying()
		{
			return this.viewer.AnimationIsPlaying();
		}

		public bool IsLoop()
		{
			return _isLoop;
		}

		bool _isStartAvi = false;
		float pausePos = 0, temPausePos = 0;
        bool _isLoop;

		public void SetLoop(bool isLoop)
		{
			_isLoop = isLoop;
			if (viewer != null)
			{
				// Looping is not left to the viewer: its continuous play is switched off, and
				// HandlerTask.Execute calls PlayAll when a run ends near 100 percent.
				viewer.AnimationContinuousPlay(false);
			}
		}

		public void SetAutoWalkCamera(bool autoWalkCamera)
		{
			_autoWalkCamera = autoWalkCamera;
			// The flag is passed to the viewer at once and also kept for GetAutoWalkCamera.
			viewer.AnimationPlayCamera(autoWalkCamera);
		}

		public bool GetAutoWalkCamera()
		{
			return _autoWalkCamera;
		}

		public void PlayAll()
		{
			lock (lockObject)
			{
				CloseTaskList();
				// SetupTasks rereads the viewer's animation, discarding any list from Play(List)
				// or wearing-part mode and resetting the active task and pausePos, so playback
				// starts at the first step.
				SetupTasks();
				foreach (SAnimationTask task in _animationTasks)
				{
					AddTask(task);
				}
				ExecuteTaskList();
			}
		}

		/// <summary>
		/// 暂停
		/// </summary>
		public void Pause()
		{
			lock (lockObject)
			{
				CloseTaskList();
				// Called for its side effect: it stores the active step's own percent in
				// temPausePos, which becomes pausePos for the next started step.
				GetPercent();
				pausePos = temPausePos;
			}
		}

		/// <summary>
		/// 继续
		/// </summary>
		public void Resume()
		{
			lock (lockObject)
			{
				// Replays from the active step to the end; the pausePos stored by Pause is applied
				// when that step starts.
				PlayNextAll();
			}
		}

		public void PlayProcess()
		{
			lock (lockObject)
			{
				CloseTaskList();
				SAnimationTask activeTask = GetActiveTask();
				// Queues every step of the active step's process, including earlier ones; with no
				// active step nothing is queued.
				if (activeTask is SAnimationStep)
				{
					SAnimationStep step = activeTask as SAnimationStep;
					int processId = step.GetProcessId();
					List<SAnimationTask> tasks = FilterTasks(processId);
					foreach (SAnimationTask task in tasks)
					{
						AddTask(task);
					}
				}

				ExecuteTaskList();
			}
		}

		public void PlayPre()
		{
			lock (lockObject)
			{
				if (this.IsSingleAnimation())
				{
					// A single animation moves back 5 percent, clamped at 0, e.g. 3 becomes 0.
					float curPos = this.GetPercent() - 5;
					if (curPos < 0)
					{
						curPos = 0;
					}
					this.SetPercent(curPos);
				}
				else
				{
					PlayPreSeg();
				}
			}
		}

		public void PlayPreSeg()
		{
			lock (lockObject)
			{
				CloseTaskList();
				// From the first step this stays on the first step.
				SetActiveTask(GetPreTask(GetActiveTask()));
				PlayNextAll();
			}
		}

		public void PlayNext()
		{
			lock (lockObject)
			{
				if (this.IsSingleAnimation())
				{
					// A single animation moves forward 5 percent; e.g. 97 gives 102, which wraps
					// to 0 rather than clamping.
					float curPos = this.GetPercent() + 5;
					if (curPos > 100)
					{
						curPos = 0;
					}
					this.SetPercent(curPos);
				}
				else
				{
					PlayNextSeg();
				}
			}
		}

		public void PlayNextSeg()
		{
			lock (lockObject)
			{
				CloseTaskList();
				// From the last step this wraps to the first.
				SetActiveTask(GetNextTask(GetActiveTask()));
				PlayNextAll();
			}
		}

		public void PlayNextAll()
		{
			lock (lockObject)
			{
				CloseTaskList();
				if (isSWearingPartAnimation)
				{
					// The step list becomes a copy of the wearing-part list, and the active task
					// moves to its first entry if the current one is not in it.
					_animationTasks = new List<SAnimationTask>(GetsWearingPartAnimationTaskList());
					if (_animationTasks.Count > 0 && !_animationTasks.Contains(GetActiveTask()))
						SetActiveTask(_animationTasks.First());
				}
				if (GetActiveTask() == null)
				{
					// With nothing active the whole file plays, which also rebuilds the lists
					// through SetupTasks.
					PlayAll();
				}
				else
				{
					// IndexOf gives -1 for a task not in the list, and Play(start, end) rejects a
					// negative start, so nothing is queued.
					int index = _animationTasks.IndexOf(GetActiveTask());
					if (index < _animationTasks.Count())
					{
						Play(index, _animationTasks.Count());
					}
				}
				ExecuteTaskList();
			}
		}

		private List<SAnimationTask> GetsWearingPartAnimationTaskList()
		{
			return sWearingPartAnimationTaskList;
		}


		public void SetsWearingPartAnimationTaskList(List<SAnimationTask> sWearingPartAnimationTaskList)
		{
			this.sWearingPartAnimationTaskList = sWearingPartAnimationTaskList;
		}

		public void Play()
		{
			lock (lockObject)
			{
				CloseTaskList();
				if (GetActiveTask() != null)
				{
					AddTask(GetActiveTask());
				}
				ExecuteTaskList();
			}
		}

		/// <summary>
		/// 拖动滚轮演示当前动画段之后用到的方法
		/// </summary>
		public void Play(int activePos)
		{
			// Only the upper bound is checked here; a negative position is rejected by Play(start,
			// end).
			if (activePos < _animationTasks.Count())
			{
				Play(activePos, _animationTasks.Count());
			}
		}


		public void Play(int start, int end)
		{
			lock (lockObject)
			{
				CloseTaskList();
				// Queues steps start to end-1; an invalid range still reaches ExecuteTaskList with
				// an empty queue, which leads to stop handling on the next tick.
				if (start < end && start >= 0 && end <= _animationTasks.Count())
				{
					for (int i = start; i < end; i++)
					{
						AddTask(_animationTasks.ElementAt(i));
					}
				}

				ExecuteTaskList();
			}
		}


		public void Play(List<SAnimationTask> steps)
		{
			// The given steps replace the contents of the current step list in place, and the
			// first of them becomes the active task.
			_animationTasks.Clear();
			lock (lockObject)
			{
				CloseTaskList();
				SetActiveTask(steps.First());
				foreach (SAnimationTask step in steps)
				{
					_animationTasks.Add(step);
					AddTask(step);
				}
				ExecuteTaskList();
			}
		}

		public float GetSpeed()
		{
			return _speed;
		}

		/// <summary>
		/// 设置速度值
		/// </summary>
		public void SetSpeed(float speed)
		{
			lock (lockObject)
            {
                _speed = speed;
                viewer.AnimationSpeed(speed);
			}
		}

		private SAnimationTask GetPreTask(SAnimationTask task)
		{
			// A null task counts from the end, so it returns the second-to-last step; e.g. with 3
			// steps, index 1. From the first step, or a task not in the list, the first step is
			// returned.
			int pos = _animationTasks.Count() - 1;
			if (task != null)
			{
				pos = _animationTasks.IndexOf(task);
			}
			pos -= 1;
			if (pos >= 0)
			{
				return _animationTasks.ElementAt(pos);
			}
			return _animationTasks.ElementAt(0);
		}

		private SAnimationTask GetNextTask(SAnimationTask task)
		{
			// A null task gives the first step, and stepping past the last wraps to the first.
			int pos = -1;
			if (task != null)
			{
				pos = _animationTasks.IndexOf(task);
			}
			pos += 1;
			if (pos < _animationTasks.Count())
			{
				return _animationTasks.ElementAt(pos);
			}
			return _animationTasks.ElementAt(0);
		}

		#region 进度

		public float GetTaskPercent()
		{
			float result = 0f;
			if (GetActiveTask() != null)
			{
				// Percent of the active step alone, 0 when nothing is active.
				result = GetActiveTask().Percent();
			}
			return result;
		}


		public float GetPercent()
		{
			float result = 0.0f;
			if (_animationTasks.Count() == 1)
			{
				SAnimationTask step = GetActiveTask();
				if (step != null)
				{
					result = step.Percent();
					temPausePos = result;
				}
			}
			else if (_animationTasks.Count() > 1)
			{
				SAnimationTask step = GetActiveTask();
				if (step != null)
				{
					int index = _animationTasks.IndexOf(step);
					// Each step covers 100/n percent; e.g. 4 steps, active index 2 at 50 percent
					// gives 25*2 + 50*25/100 = 62.5, while temPausePos keeps the step's own 50.
					float percentPerTask = (100.0f / _animationTasks.Count());
					result = (float)(index * percentPerTask + step.Percent() * percentPerTask / 100.0f);
					temPausePos = step.Percent();
				}
			}
			return result;
		}

		/// <summary>
		/// 获得动画主进度
		/// </summary>
		public float GetPercent(int pos)
		{
			float result = 0f;
			// Same formula as GetPercent() but for the step at pos; positions past the end give 0.
			if (pos >= _animationTasks.Count())
			{
				return result;
			}
			SAnimationTask step = _animationTasks.ElementAt(pos);
			if (step == null)
			{
				return result;
			}
			if (_animationTasks.Count() == 1)
			{
				result = step.Percent();
				temPausePos = result;
			}
			else if (_animationTasks.Count() > 1)
			{
				int index = _animationTasks.IndexOf(step);
				float percentPerTask = (100.0f / _animationTasks.Count());
				result = (float)(index * percentPerTask + step.Percent() * percentPerTask / 100.0f);
				temPausePos = step.Percent();
			}
			return result;
		}

		/// <summary>
		/// 获取动画任务数量
		/// </summary>
		public int GetAnimationTasksCount()
		{
			return _animationTasks.Count();
		}

		/// <summary>
		/// 设置进度
		/// </summary>
		public void SetPercent(float percent)
		{
			if (_animationTasks.Count() == 1)
			{
				if (GetActiveTask() != null)
				{
					// With one step the percent applies to it directly.
					GetActiveTask().SetPercent(percent);
					pausePos = percent;
				}
			}
			else if (_animationTasks.Count() > 1)
			{
				float percentPerTask = (100.0f / _animationTasks.Count());
				// Inverse of GetPercent: 62.5 with 4 steps gives pos 2 and stepPos
				// (62.5-50)*100/25 = 50; 100 gives pos 4, out of range, so nothing changes.
				int pos = (int)Math.Floor(percent / percentPerTask);
				if (pos < _animationTasks.Count() && pos >= 0)
				{
					SAnimationTask task = _animationTasks.ElementAt(pos);
					SetActiveTask(task);
					PlayNextAll();
					float stepPos = (percent - pos * percentPerTask) * 100.0f / percentPerTask;
					// Written after PlayNextAll has queued the step; HandlerTask.Execute applies
					// it when it starts that step on a timer tick.
					pausePos = stepPos;
				}
			}
		}

		#endregion

		public SAnimationProcess GetProcess(int processId)
		{
			SAnimationProcess result = null;
			// Every entry is scanned, so the last process with that id wins; null when none
			// matches.
			foreach (SAnimationTask task in _animationTasksWithProcess)
			{
				if (task is SAnimationProcess)
				{
					if (task.GetId() == processId)
					{
						result = (SAnimationProcess)task;
					}
				}
			}
			return result;
		}

		#endregion

		#region 任务线程池

		public class HandlerTask
		{
			/// <summary>
			/// The step being played; null means the next tick should start the head of the queue.
			/// </summary>
			private SAnimationTask _currentWorkTask = null;
			/// <summary>
			/// Makes the stop handling run once per stop rather than on every idle tick.
			/// </summary>
			private bool _stopped = false;
			public bool canBegin = false;

			private AnimationPlayer _manager;

			public void SetManager(AnimationPlayer manager)
			{
				_manager = manager;
			}

			public void SetCurrentWorkTask(SAnimationTask task)
			{
				_currentWorkTask = task;
			}

			public void Execute()
			{
				// Runs under the player's lock so the play controls cannot change the queue in the
				// middle of a tick.
				lock (_manager.lockObject)
				{
					if (_manager.workTaskList.Count() > 0 && canBegin)
					{
						if (_currentWorkTask == null)
						{
							_currentWorkTask = _manager.workTaskList.ElementAt(0);
							// A head step that already reports running is not restarted; it is
							// removed once it stops.
							if (!_currentWorkTask.IsRun())
							{
								_currentWorkTask.Active();
								// The stored percent is applied once and reset to 0, so only the
								// first step started after Pause or SetPercent resumes part-way.
								if (_manager.pausePos >= 0)
								{
									_currentWorkTask.SetPercent(_manager.pausePos);
									_manager.pausePos = 0;
								}
								_currentWorkTask.Play();
								_manager.SetActiveTask(_currentWorkTask);
								foreach (IAnimatinTaskListener listener in _manager._animatinTaskListeners)
								{
									listener.OnExecute(_manager, _manager.GetActiveTask());
								}
							}
						}
						else
						{
							// Once the step stops running it is removed, and the next tick starts
							// the following one, so steps advance one tick apart.
							if (!_currentWorkTask.IsRun())
							{
								_manager.workTaskList.Remove(_currentWorkTask);
								_currentWorkTask = null;
							}
						}
						foreach (IAnimatinTaskListener listener in _manager._animatinTaskListeners)
						{
							listener.OnTick(_manager, _manager.GetActiveTask());
						}
						_stopped = false;
					}
					else
					{
						// Reached when the queue is empty or canBegin was cleared, as after Pause
						// or any CloseTaskList.
						_currentWorkTask = null;
						if (!_stopped)
						{
							// Any tick with work resets _stopped, so OnStopTask fires once per
							// run.
							_stopped = true;
							foreach (IAnimatinTaskListener listener in _manager._animatinTaskListeners)
							{
								listener.OnStopTask(_manager, _manager.GetActiveTask());
							}

							// A run that ended at the very end clears the active task, so the next
							// Resume plays from the start, and PlayAll restarts everything when
							// looping.
							if (_manager.GetPercent() > 99.99)
							{
								_manager.pausePos = 0;
								_manager.SetActiveTask(null);
								if (_manager.IsLoop())
								{
									_manager.PlayAll();
								}
							}

						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// 添加任务
		/// </summary>
		private void AddTask(SAnimationTask task)
		{
			// Only STEP tasks are queued; processes and null are ignored.
			if (task != null && task.GetType() == SAnimationTask.SAnimationTask_TYPE.STEP)
			{
				workTaskList.Add(task);
			}
		}

		/// <summary>
		/// 关闭任务列表
		/// </summary>
		private void CloseTaskList()
		{
			// Clearing canBegin and the current work task keeps the next tick from touching the
			// old queue.
			_handlerTask.canBegin = false;
			_handlerTask.SetCurrentWorkTask(null);
			workTaskList.Clear();
			if (GetActiveTask() != null)
			{
				GetActiveTask().Pause();
			}
		}

		/// <summary>
		/// 停止演示，释放资源
		/// </summary>
		public void StopPlayer()
		{
			CloseTaskList();
			SetActiveTask(null);
			pausePos = 0;
			temPausePos = 0;
			// Rereads the task lists from the viewer and rewinds it, leaving the player at the
			// start.
			SetupTasks();
			if (viewer != null)
			{
				viewer.AnimationRewind();
			}

			// nativeAnimationTimer is only ever created with animationTimer, so one check covers
			// both; nulling them lets ExecuteTaskList create fresh ones.
			if (animationTimer != null)
			{
				animationTimer.Stop();
				animationTimer = null;
				nativeAnimationTimer.Stop();
				nativeAnimationTimer = null;
			}
		}

		/// <summary>
		/// Each callback gets the player as sender and its active task, which may be null.
		/// </summary>
		public interface IAnimatinTaskListener
		{
			void OnExecute(object sender, object task);

			void OnStopTask(object sender, object task);

			void OnTick(object sender, object task);

			void OnActive(object sender, object task);
		}
	}
}
