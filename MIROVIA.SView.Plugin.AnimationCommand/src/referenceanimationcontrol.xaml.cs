/*
 * Keeps one source model and a list of referencing assemblies, and shows each referencing assembly
 * as a numbered row in the list view. The add button runs the viewer's current selection through a
 * chain of checks (not the source, not already listed, has children, same child count, no existing
 * child animation) before appending. Delete removes rows by their one-based number. Every change
 * is followed by UpdateInsList, which rebuilds all rows so the numbering always matches list
 * positions. OK, Cancel and Reset report 0, 1 and 2 through _resultHandler to the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml.Serialization;
using UnDoCLI;
using AnimationDesignerCLI;

using M3DCLI;
using Microsoft.Win32;
using System.Linq.Expressions;
using System.Collections;

using M3DCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using MIROVIA.SView.Plugin.AnimationCommand;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
	/// <summary>
	/// ReferenceAnimationControl.xaml 的交互逻辑
	/// </summary>
	/// 
	/// 界面显示动画引用项
	/// 
	public partial class ReferenceAnimationControl : UserControl
	{
		/// <summary>
		/// 与外部交互的控件
		/// </summary>
		SViewControl _sviewControl = null;

		/// <summary>
		/// Most handlers return early or disable buttons while this is null, so it must be set here
		/// or through the constructor before adding can do anything.
		/// </summary>
		public SViewControl ViewControl {
			get { return _sviewControl; }
			set { _sviewControl = value; }
		}

		/// <summary>
		/// 弹出专用窗口的结果传递
		/// </summary>
		public ResultHandler _resultHandler;

		/// <summary>
		/// <para>前面被选中的对象，不包括部件模型对象-- 编辑状态时使用，用来判定** 是否被选中 => 从而判断是否可以删除对象</para>
		/// </summary>
		private List<object> _objectList = new List<object>();

		/// <summary>
		/// 信息源对象
		/// </summary>
		SModel m_srcModel;
		/// <summary>
		/// 引用源对象
		/// </summary>
		public List<SModel> m_refModelList = new List<SModel>();

		/// <summary>
		/// <para>通过委托给用户提示warn的信息</para>
		/// </summary>
		public event SReferenceAnimationControlShowWarn ShowWarn;

		public ReferenceAnimationControl()
		{
			InitializeComponent();
		}
		public ReferenceAnimationControl(SViewControl viewControl)
		{
			InitializeComponent();

			_sviewControl = viewControl;
			_ = _sviewControl;
		}

		/// <summary>
		/// 析构函数
		/// </summary>
		~ReferenceAnimationControl()
		{
		}

		/// <summary>
		/// 更新信息列表列表
		/// </summary>
		private void UpdateInsList()
		{
			// Rebuilds from scratch instead of patching rows. The number column is i + 1, so every
			// row is renumbered after a removal, and DelModel_Click relies on that number minus
			// one being the list position. Example: with three models, removing the second leaves
			// rows 1 and 2.
			modelList.Items.Clear();
			// A null source gives a null source name in every row rather than stopping the
			// rebuild.
			string srcName = m_srcModel?.GetName();
			for (int i = 0; i < m_refModelList.Count; i++)
			{
				var refModel = m_refModelList[i];
				string proto_id = refModel.GetProtoTypeId().ToString();
				if (refModel != null)
				{
					string refName_i = refModel.GetName();
					modelList.Items.Add(new AniModelInfo((i + 1).ToString(), proto_id, srcName, refName_i));
				}
			}
		}


		/// <summary>
		/// 判读是否添加重复了
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		private bool IsExistModel(SModel model)
		{
			// Compares by GetID, not by reference, so two distinct SModel objects with the same ID
			// count as a duplicate.
			bool isExist = false;
			for (int i = 0; i < m_refModelList.Count; i++)
			{
				if (m_refModelList[i].GetID() == model.GetID())
				{
					isExist = true;
					break;
				}
			}
			return isExist;
		}

		/// <summary>
		/// 初始化清空对象
		/// </summary>
		public void InitReferenceItems()
		{
			// Clears both the data list and the rows; the source model is kept.
			m_refModelList.Clear();
			modelList.Items.Clear();
		}
		/// <summary>
		/// 初始化信息源对象和引用对象
		/// </summary>
		public void InitReferenceItems(SModel srcModel, List<SModel> refModelList)
		{
			//信息源对象
			m_srcModel = srcModel;
			//加载的数据只能由一份
			if (modelList.Items.Count == 0)
			{
				// Reached only when no rows are shown, so a second call while rows exist keeps the
				// current references. AddRange copies the elements, so m_refModelList stays a
				// separate list from the caller's.
				m_refModelList.Clear();
				m_refModelList.AddRange(refModelList);
			}
			// Runs in either case, so a new source name reaches every row even when the reference
			// list was kept.
			UpdateInsList();
		}

		/// <summary>
		/// addModel按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AddModel_Click(object sender, RoutedEventArgs e)
		{
			// Each selected shape goes through the checks in order, and a failing check skips only
			// that shape. One click can therefore append several models, and the rows are rebuilt
			// once at the end.
			if (_sviewControl == null) { return; }
			//如果当前为多选择
			List<SShape> modelList = _sviewControl.Selector.GetShapes();

			for (int i = 0; i < modelList.Count; i++)
			{
				// Shapes that are not SModel, or are SImage, are skipped without any warning.
				SModel model = modelList[i] as SModel;
				//不能为图片对象
				if (model != null && !(modelList[i] is SImage))
				{
					//不能为信息源对象
					if (model?.GetID() == m_srcModel?.GetID())
					{
						// The source model may not reference itself. The warning goes out through
						// the ShowWarn event and the loop moves on to the next shape.
						ShowWarn(ControlResource.FindString("IsRefModel"));
						continue;
					}

					//不能重复添加
					if (IsExistModel(model))
					{
						ShowWarn(ControlResource.FindString("ModelAdded"));
						continue;
					}

					//只能选择为部件(有children的)
					if (model.GetChildren() == null)
					{
						// A model with no child collection is not taken as an assembly; the
						// message offers only OK and the shape is skipped.
						string caption = ControlResource.FindString("Reminder");
						System.Windows.Forms.MessageBox.Show(ControlResource.FindString("NotAssembly"), caption, System.Windows.Forms.MessageBoxButtons.OK);
						continue;
					}
					//两个级别数量不一样时，提醒用户 => 主要是是哪一个对象都可能用户添加正确
					if (m_srcModel != null)
					{
						// Only the top-level child counts are compared, not their structure, and
						// the user can still accept a mismatch with Yes. With no source model set,
						// this check is skipped.
						if (m_srcModel.GetChildren().Count != model.GetChildren()?.Count)
						{
							string caption = ControlResource.FindString("Reminder");
							var mBoxResult = System.Windows.Forms.MessageBox.Show(ControlResource.FindString("NotSameAssembly"), caption, System.Windows.Forms.MessageBoxButtons.YesNo);
							//用户选择取消时，取消当前对象
							if (mBoxResult != System.Windows.Forms.DialogResult.Yes)
							{
								continue;
							}
						}
					}

					//PLC路径不同场景下不一样（树上为 PLCID: PICT 路径中为 $Plc）
					string plcPath_view = model.GetPath();
					// Converts the viewer path to the form used by the animation tree. When the
					// result is longer than six characters and contains the six-character PLCID:
					// prefix, its first six characters are cut, so the step-manager lookup uses
					// the bare path.
					string plcPath_tree = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath_view, (int)AnimationDesignerCLI.CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, AnimationDesignerCLI.CLITargetObjectType.INS);

					if (plcPath_tree.Length > 6 && plcPath_tree.Contains("PLCID:"))
					{
						plcPath_tree = plcPath_tree.Substring(6);
					}

					//获得对应的动画
					CCLIProcessManager myAnimation_AnimationStep = _sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(plcPath_tree);
					// An existing child animation does not block adding: Yes appends the model
					// anyway, and any other answer skips it.
					if (myAnimation_AnimationStep != null)
					{
						string caption = ControlResource.FindString("Reminder");
						var mBoxResult = System.Windows.Forms.MessageBox.Show(ControlResource.FindString("ExistChildAnimation"), caption, System.Windows.Forms.MessageBoxButtons.YesNo);
						//用户选择取消时，取消当前对象
						if (mBoxResult != System.Windows.Forms.DialogResult.Yes)
						{
							continue;
						}
					}

					m_refModelList.Add(model);
				}
			}
			UpdateInsList();
		}

		/// <summary>
		/// 删除指定的模型元素
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DelModel_Click(object sender, RoutedEventArgs e)
		{
			// Rows carry their one-based number as text, which is converted back to a list
			// position. Indexes are sorted and reversed so removal runs from highest to lowest;
			// removing low first would shift later items and delete the wrong models. Example:
			// selecting rows 2 and 4 removes position 3 and then position 1.
			int count = modelList.SelectedItems.Count;
			if (count <= 0)
			{
				return;
			}

			List<int> indexList = new List<int>();
			for (int i = 0; i < count; i++)
			{
				AniModelInfo info = (modelList.SelectedItems[i]) as AniModelInfo;
				if (info != null)
				{
					int index = Convert.ToInt32(info.index) - 1;
					indexList.Add(index);
				}
			}
			indexList.Sort();
			indexList.Reverse();
			for (int i = 0; i < count; i++)
			{
				//删除元素
				int index = indexList[i];
				// Positions outside the list are ignored rather than throwing.
				if (index >= 0 && index < m_refModelList.Count)
				{
					m_refModelList.RemoveAt(index);
				}
			}
			//更新列表
			UpdateInsList();

			//删除之后如果没有item，需要提示用户
			ButtonAvailableOrNot();
		}

		/*===============================确定按钮和取消按钮====================*/

		private void ok_Click(object sender, RoutedEventArgs e)
		{
			//参考对象不能为空，引用对象不能为空
			//如果没有选中参考对象 或 没有选中被参考对象  相当于确定当前指令为disable，也就不用进行后面的刷新操作了
			if (tx_srcName.Text == "" || modelList.Items.Count == 0)
			{
				// With no source name shown or no rows, OK does nothing and the handler is not
				// called.
				return;
			}

			// Code 0 tells the host that OK was pressed; cancel_Click sends 1 and refReset_Click
			// sends 2.
			if (_resultHandler != null)
			{
				//区分出，用户是点击的cancel还是OK
				_resultHandler(this, (int)EReferenceAnimationResult.Ok);
			}
		}

		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			if (_resultHandler != null)
			{
				_resultHandler(this, (int)EReferenceAnimationResult.Close);
			}
		}

		/// <summary>
		/// 鼠标左键抬起事件 -- 控制按钮的状态及物列表的选择状态
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void modelList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A mouse release refreshes both the button states and the viewer selection; the key
			// handler only refreshes the selection.
			ButtonAvailableOrNot();
			SelectShapes();
		}

		/// <summary>
		/// 按键抬起事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void modelList_KeyUp(object sender, KeyEventArgs e)
		{
			// Only Up, Down and Ctrl+A change the selection here. && binds tighter than ||, so the
			// Control check applies to A alone.
			if (e.Key == Key.Up || e.Key == Key.Down || (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Key == Key.A)
			{
				SelectShapes();
			}
		}


		/// <summary>
		/// 控制添加和删除按钮状态
		/// </summary>
		public void AddButtonNotAvailable()
		{
			// Disabled buttons are dimmed to half opacity, matching ButtonAvailableOrNot.
			AddModel.IsEnabled = false;
			AddModel.Opacity = 0.5;
		}

		/// <summary>
		/// 根据objectTree和listView中的选择，来确定AddButton和delButton的使用状态
		/// </summary>
		public void ButtonAvailableOrNot()
		{
			// Without a view control or a top model, both buttons are disabled.
			if (_sviewControl == null || _sviewControl.GetTopModel() == null)
			{
				AddModel.IsEnabled = false;
				AddModel.Opacity = 0.5;

				DelModel.IsEnabled = false;
				DelModel.Opacity = 0.5;

				return;
			}

			SModel topModel = _sviewControl?.GetTopModel();
			List<SShape> shapeList = _sviewControl.Selector.GetShapes();
			if (shapeList.Count > 0)
			{
				// When earlier objects are stored, Add is enabled only if at least one selected
				// shape has a path not found among them. Non-SModel and SImage objects get an
				// empty path, so any two of them count as matching. Example: selected paths A and
				// B against stored A enable Add, because B is new.
				if (_objectList.Count > 0)
				{
					bool hasNewShape = false;
					for (int i = 0; i < shapeList.Count; i++)
					{
						object myModel = shapeList[i];
						if (myModel != null)
						{
							bool isContain = false;   //查看是否包含
							string selectedPath = "";    //获取PLC目录
							if (myModel is SModel)
							{
								if (myModel is SImage)
								{
									selectedPath = "";
								}
								else
								{
									selectedPath = (myModel as SModel).GetPath();
								}
							}

							for (int j = 0; j < _objectList.Count; j++)
							{
								object storedObject = _objectList[j];
								string storedPath = "";    //获取PLC目录
								if (storedObject is SModel)
								{
									if (storedObject is SImage)
									{
										storedPath = "";
									}
									else
									{
										storedPath = (storedObject as SModel).GetPath();
									}
								}

								if (selectedPath == storedPath)
								{
									isContain = true;
									break;
								}
							}
							if (!isContain)
							{
								hasNewShape = true;
								break;
							}
						}
					}

					if (hasNewShape)
					{
						AddModel.IsEnabled = true;
						AddModel.Opacity = 1;
					}
					else
					{
						AddModel.IsEnabled = false;
						AddModel.Opacity = 0.5;
					}
				}
				else
				{
					// With nothing stored, any selection enables Add.
					AddModel.IsEnabled = true;
					AddModel.Opacity = 1;
				}
			}
			else
			{
				AddModel.IsEnabled = false;
				AddModel.Opacity = 0.5;
			}

			// Delete depends only on rows selected in the list view, not on the viewer selection.
			if (modelList.SelectedItems.Count > 0)
			{
				DelModel.IsEnabled = true;
				DelModel.Opacity = 1;
			}
			else
			{
				DelModel.IsEnabled = false;
				DelModel.Opacity = 0.5;
			}
		}

		/// <summary>
		/// 选择需要与listview列表中相同的内容
		/// </summary>
		private void SelectShapes()
		{
			System.Collections.IList selectedItems = modelList.SelectedItems as System.Collections.IList;
			// Returns without touching the viewer selection when there is no view control or
			// selector.
			if (selectedItems == null || _sviewControl == null || _sviewControl.Selector == null) { return; }
			SShape[] shapeList = selectedItems.OfType<AniModelInfo>()
				.Select(info => Convert.ToInt32(info.index) - 1)
				.Where(idx => idx >= 0 && idx < m_refModelList.Count)
				.Select(idx => (SShape)m_refModelList[idx])
				.ToArray();
			_sviewControl.Selector.Clear();
			_sviewControl.Selector.AddShapes(shapeList);
		}

		private void refReset_Click(object sender, RoutedEventArgs e)
		{
			// Reset clears nothing here; it only reports code 2 and leaves the response to the
			// host.
			if (_resultHandler != null)
			{
				_resultHandler(this, (int)EReferenceAnimationResult.Delete);
			}

		}
	}
}
