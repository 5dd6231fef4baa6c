/*
 * Wraps an AnimationDesignerCLI animation object as a bindable tree node for WPF, exposing a name,
 * lock icon, check box and expand state and raising PropertyChanged. Lock changes flow down to
 * every child and then up through SetParentLocked. Checks flow down, and also up when set.
 * Expansion flows only up. Check and expand changes go through OnPropertyChanged, which writes
 * them back to the animation object, while lock state is read from the animation object on every
 * access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
	internal class PropertySAnimationItem : INotifyPropertyChanged
	{
		/// <summary>
		/// Base pack URI for resources in the AnimationCommand assembly; Icon appends an image path
		/// to it.
		/// </summary>
		private string imageUrl = "pack://application:,,,/AnimationCommand;Component";
		private object _icon = null;
		/// <summary>
		/// Holds the bare name; the Name getter adds markers to it, and the setter raises no change
		/// notification.
		/// </summary>
		private string _name { get; set; }
		private bool _isSelected = false;
		private Visibility _showCheckBox = Visibility.Visible;
		private bool _isChecked = false;
		private bool _isExpanded = false;
		private AnimationDesignerCLI.CLISAnimation _animationObject;
		private PropertySAnimationItem _parent;

		public string Name
		{
			get
			{
				// Example: a looping animation named Walk with its collision flag set reads
				// "Walk-L-*"; without an animation object the bare name is returned unchanged.
				string Name = _name;

				// アニメーション名 + -L or  -*
				if (null != _animationObject)
				{
					if (true == _animationObject.GetLoop( false ))
					{
						Name += "-L";
					}

					//マトリクスを更新するかどうかのフラグ
					if (true == _animationObject.GetCollisionFlg())
					{
						Name += "-*";
					}
				}

				return Name;
			}
			set
			{
				_name = value;
			}
		}

		public bool IsLocked
		{
			get
			{
				// There is no backing field, so an item without an animation object always reports
				// unlocked.
				return null == _animationObject ? false : _animationObject.IsLocked( false );
			}
			set
			{
				if( null != _animationObject )
				{
					if( value != _animationObject.IsLocked( false ) )
					{
						_animationObject.SetLockedStatus( value, false );
						// Assigning Icon to itself runs the getter, which builds the bitmap for
						// the new lock state, then the setter, which raises PropertyChanged for
						// Icon.
						this.Icon = this.Icon;
						OnPropertyChanged( "IsLocked", value );
					}
				}

				// Children get the value even when this item has no animation object, and each
				// child's setter walks upward again.
				if( _children != null )
				{
					foreach( PropertySAnimationItem item in _children )
					{
						item.IsLocked = value;
					}
				}

				SetParentLocked( _parent, IsLocked );
			}
		}

		/// <summary>
		/// Compares the parent against this item's IsLocked rather than the argument, and the
		/// recursion keeps comparing against this item. Example: with two children of an unlocked
		/// parent, locking one leaves the parent unlocked because its sibling is unlocked; locking
		/// the second locks the parent. Unlocking any child of a locked parent that has an
		/// animation object unlocks it.
		/// </summary>
		public void SetParentLocked( PropertySAnimationItem parent, bool isLocked )
		{
			if( parent != null && parent.IsLocked != IsLocked )
			{
				bool bAllParentChildLock = true;

				foreach( PropertySAnimationItem item in parent._children )
				{
					if( !item.IsLocked )
					{
						bAllParentChildLock = false;
						break;
					}
				}

				// 自身がロックされていない or 親の子供が全てロックされているなら
				if( ( !IsLocked || bAllParentChildLock ) && null != parent._animationObject )
				{
					// 親をロックする
					parent._animationObject.SetLockedStatus( isLocked, false );
					// Refreshes the parent's lock icon in the same way as the IsLocked setter.
					parent.Icon = parent.Icon;
					parent.OnPropertyChanged( "IsLocked", isLocked );
					SetParentLocked( parent._parent, isLocked );
				}
			}
		}

		public object Icon
		{
			get
			{
				if( IsLocked )
				{
					// A new BitmapImage is created on every read, so the returned icon follows the
					// current lock state, not the value last assigned.
					_icon = new System.Windows.Media.Imaging.BitmapImage( new Uri( imageUrl + "/Images/animation_lock.bmp" , UriKind.Absolute ) );
				}
				else
				{
					_icon = new System.Windows.Media.Imaging.BitmapImage( new Uri( imageUrl + "/Images/animation_unlock.bmp" , UriKind.Absolute ) );
				}

				return _icon;
			}
			set
			{
				// ノード選択時のアイコンのために保持しておく（リストで保持したいため）
				_icon = value;

				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("Icon"));
				}
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged("IsSelected", _isSelected);
				}
			}
		}

		public Visibility ShowCheckBox
		{
			get { return _showCheckBox; }
			set { _showCheckBox = value; }
		}

		/// <summary>
		/// 子機能をふくめて選択されたかどうか
		/// </summary>
		public bool IsChecked
		{
			get { return _isChecked; }
			set 
			{
				if (value != _isChecked)
				{
					_isChecked = value;
					OnPropertyChanged("IsChecked", _isChecked);
				}

				// Children are overwritten even when this item's value did not change.
				if (_children != null)
				{
					foreach (PropertySAnimationItem item in _children)
					{
						item.IsChecked = this.IsChecked;
					}
				}

				// Only checking travels upward, and the parent's setter then pushes true down to
				// all of its children. Unchecking leaves the parent as it is.
				if (null != _parent &&
					true == this.IsChecked &&
					_parent.IsChecked != this.IsChecked)
				{
					_parent.IsChecked = this.IsChecked;
				}
			}
		}

		/// <summary>
		/// ツリーで子が展開された情報かどうか
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (value != _isExpanded)
				{
					_isExpanded = value;
					OnPropertyChanged("IsExpanded", _isExpanded);
				}

				// Expanding a node expands every ancestor; collapsing leaves the parent unchanged.
				if( true == _isExpanded && _parent != null )
				{
					_parent.IsExpanded = true;
				}
			}
		}

		public List<PropertySAnimationItem> Children
		{
			get { return _children; }
		}
		
		private List<PropertySAnimationItem> _children = new List<PropertySAnimationItem>();
		private List<AnimationContextMenuItem> _contextMenu = new List<AnimationContextMenuItem>();

		public AnimationDesignerCLI.CLISAnimation AnimationObject
		{
			get { return _animationObject; }
		}

		/// <summary>
		/// アニメーション用コンストラクタ
		/// </summary>
		/// <param name="aniObject"></param>
		/// <param name="parent"></param>
		public PropertySAnimationItem( AnimationDesignerCLI.CLISAnimation aniObject , PropertySAnimationItem parent)
		{
			//親設定
			_parent = parent;

			// With a null animation object the item keeps its defaults: unchecked, collapsed,
			// unnamed and unlocked.
			if (null != aniObject)
			{
				// オブジェクトにアニメーションオブジェクトを設定
				_animationObject = aniObject;

				// アニメーション名取得
				_name = aniObject.GetName();

				// ツリーの展開状態設定
				_isExpanded = aniObject.IsExpanded();

				// デフォルトのアニメーション状態取得
				_isChecked = aniObject.GetDefaultActive();

				// IsSelectedはデフォルトではfalse
				_isSelected = false;

			}
		}
		

		public List<AnimationContextMenuItem> ContextMenu
		{
			get { return _contextMenu; }
			set { _contextMenu = value; }
		}

		/// <summary>
		/// Each entry pairs a label found through ControlResource.FindString with the same key
		/// string.
		/// </summary>
		private void SetContextMenu()
		{
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Reversion"), "KeyFrameEdit_Reversion"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_MirrorImage"), "KeyFrameEdit_MirrorImage"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Slice"), "KeyFrameEdit_Slice"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Splice"), "KeyFrameEdit_Splice"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Lock"), "KeyFrameEdit_Lock"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Delete"), "KeyFrameEdit_Delete"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Copy"), "KeyFrameEdit_Copy"));
			_contextMenu.Add(new AnimationContextMenuItem(ControlResource.FindString("KeyFrameEdit_Paste"), "KeyFrameEdit_Paste"));
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Writes IsChecked to the animation's default-active flag and IsExpanded to its expanded
		/// flag, then notifies; other names are only forwarded. Since the setters call this only on
		/// change, the animation object is written only when the value differs.
		/// </summary>
		protected virtual void OnPropertyChanged( string propertyName, bool bFlag )
		{
			if( propertyName.Equals( "IsChecked" ) )
			{
				if( null != _animationObject )
				{
					_animationObject.SetDefaultActive( bFlag );
				}
			}
			if( propertyName.Equals( "IsExpanded" ) )
			{
				if( null != _animationObject )
				{
					_animationObject.SetExpanded( bFlag );
				}
			}
			if( PropertyChanged != null )
			{
				PropertyChanged( this , new PropertyChangedEventArgs( propertyName ) );
			}
		}
	}
}
