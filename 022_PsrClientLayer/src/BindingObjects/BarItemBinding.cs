/*
 * Describes toolbar or menu entries for data binding. An abstract base carries a caption, an icon,
 * a command and a string parameter. A plain entry adds an arbitrary item plus highlight and
 * splitter flags, and a submenu entry holds a list of further entries. Because submenu children
 * are typed as the base class, plain entries and nested submenus can be mixed at any depth. Every
 * property setter stores the value and raises change notification, even when the value is
 * unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using PsrClientLayer.Base;

namespace PsrClientLayer.BindingObjects
{
    public abstract class BarItemBindingBase : PsrBindableBase
    {
        #region public Properties

        public string Caption {
            get => _caption;
            set {
                _caption = value;
                OnPropertyChanged();
            }
        }

        public ImageSource Icon {
            get => _icon;
            set {
                _icon = value;
                OnPropertyChanged();
            }
        }

        public ICommand Command {
            get => _command;
            set {
                _command = value;
                OnPropertyChanged();
            }
        }

        public string Parameter {
            get => _parameter;
            set {
                _parameter = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region fields

        private string _caption;
        private ImageSource _icon;
        private ICommand _command;
        private string _parameter;
        #endregion


    }

    public class BarItemBinding : BarItemBindingBase
    {
   
        #region public properties

        public object Item {
            get => _item;
            set {
                _item = value;
                OnPropertyChanged();
            }
        }

        public bool HighlightElement {
            get => _highlightElement;
            set {
                _highlightElement = value;
                OnPropertyChanged();
            }
        }

        public bool IsSplitter {
            get => _isSplitter;
            set {
                _isSplitter = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region fields

        private object _item;
        private bool _highlightElement;

        private bool _isSplitter;
        #endregion

    }

    public class BarItemSubMenuBinding : BarItemBindingBase
    {
        #region construction

        /// <summary>
        /// The passed sequence is copied into a new ObservableCollection once, so later changes to
        /// the source sequence are not seen; a null sequence makes the collection constructor
        /// throw.
        /// </summary>
        public BarItemSubMenuBinding(IEnumerable<BarItemBindingBase> subMenuItems)
        {
            SubMenuItems = new ObservableCollection<BarItemBindingBase>(subMenuItems);
        }

        #endregion

        #region properties

        /// <summary>
        /// Getter-only: the collection instance stays fixed for the object's lifetime, but entries
        /// can still be added or removed, and observers of the collection are notified.
        /// </summary>
        public ObservableCollection<BarItemBindingBase> SubMenuItems { get; }

        #endregion
    }

}
