/*
 * Bindable state for one search hit or one reference row. It holds the display name, type strings,
 * the model part with its derived element, a jump target, an icon part, a selection flag and a
 * nested list of reference rows. The overlay sets Name, Part, JumpTarget and IconPart when it
 * reports a hit. References starts as an empty collection, and items added to it are rows of the
 * same type.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchResultItemViewModel : ViewModel
    {
        private IModelPart _part;
        private string _referenceType;
        private bool _referencesSearchPerformed;
        private bool _isSelected;
        private string _name;
        private string _type;
        private IModelElement _element;
        private IModelPart _jumpTarget;
        private IModelPart _iconPart;
        private ObservableCollection<SearchResultItemViewModel> _references;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public IModelPart Part
        {
            get { return _part; }
            set
            {
                if (SetProperty(ref _part, value))
                {
                    // Element is recomputed only when Part actually changes. Its setter is
                    // private, so it always matches the nearest IModelElement of the current Part.
                    Element = value.GetNearest<IModelElement>();
                }
            }
        }

        public IModelElement Element
        {
            get { return _element; }
            private set { SetProperty(ref _element, value); }
        }

        public IModelPart JumpTarget
        {
            get { return _jumpTarget; }
            set { SetProperty(ref _jumpTarget, value); }
        }

        public IModelPart IconPart
        {
            get { return _iconPart; }
            set { SetProperty(ref _iconPart, value); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public string ReferenceType
        {
            get { return _referenceType; }
            set { SetProperty(ref _referenceType, value); }
        }

        public ObservableCollection<SearchResultItemViewModel> References
        {
            get { return _references; }
            set
            {
                // HasReferences is announced only when the collection instance is replaced. Adding
                // or removing items in the existing collection changes its value without raising
                // this notification.
                if (SetProperty(ref _references, value))
                {
                    OnPropertyChanged(() => HasReferences);
                }
            }
        }

        /// <summary>
        /// False both for a null collection and for an empty one.
        /// </summary>
        public bool HasReferences => References != null && References.Any();

        public bool ReferencesSearchPerformed
        {
            get { return _referencesSearchPerformed; }
            set { SetProperty(ref _referencesSearchPerformed, value); }
        }

        public SearchResultItemViewModel()
        {
            // Starting with an empty collection keeps References non-null, so rows can be added
            // without a null check, unless a caller later assigns null.
            References = new ObservableCollection<SearchResultItemViewModel>();
        }
    }
}
