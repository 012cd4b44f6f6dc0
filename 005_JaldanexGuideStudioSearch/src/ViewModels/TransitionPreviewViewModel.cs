/*
 * Exposes one transition's event, condition script and action script as bindable properties for a
 * search preview. The constructor subscribes to the transition's PropertyChanged, and each change
 * re-runs Init. Init picks the overload for the transition's actual interface at run time, which
 * sets the flags for the parts that kind can have, the scripts and short content markers. Dispose
 * must be called to remove that subscription.
 */
using System;
using System.ComponentModel;

using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Studio.Model.Elements.Event;
using Jaldanex.Guide.Studio.Model.Elements.StateMachine;
using Jaldanex.Guide.Studio.UI.Search;
using Jaldanex.Guide.Ui.Mvvm;

using Prism.Mvvm;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
	internal class TransitionPreviewViewModel : ViewModel, ISearchPreviewViewModel, IDisposable
	{
		/// <summary>
		/// Shown as content when a condition or action script exists; a missing script shows the
		/// SearchPreview_None resource instead.
		/// </summary>
		private const string SCRIPT_INDICATOR = "{ }";
		private IEvent _event;
		private string _condition;
		private string _action;
		private string _actionContent;
		private string _conditionContent;
		private ITransitionBase _transition;
		private bool _canHaveCondition;
		private bool _canHaveAction;
		private bool _canHaveEvent;

		public ITransitionBase Transition
		{
			get { return _transition; }
			private set { SetProperty(ref _transition, value); }
		}

		public IProjectContext ProjectContext { get; private set; }

		public IEvent Event
		{
			get { return _event; }
			set { SetProperty(ref _event, value); }
		}

		public string Condition
		{
			get { return _condition; }
			set { SetProperty(ref _condition, value); }
		}

		public string Action
		{
			get { return _action; }
			set { SetProperty(ref _action, value); }
		}

		public string ActionContent
		{
			get { return _actionContent; }
			private set { SetProperty(ref _actionContent, value); }
		}

		public string ConditionContent
		{
			get { return _conditionContent; }
			private set { SetProperty(ref _conditionContent, value); }
		}

		public bool CanHaveCondition
		{
			get { return _canHaveCondition; }
			set { SetProperty(ref _canHaveCondition, value); }
		}

		public bool CanHaveAction
		{
			get { return _canHaveAction; }
			set { SetProperty(ref _canHaveAction, value); }
		}

		public bool CanHaveEvent
		{
			get { return _canHaveEvent; }
			set { SetProperty(ref _canHaveEvent, value); }
		}

		public TransitionPreviewViewModel(ITransitionBase transitionBase, IProjectContext projectContext)
		{
			ProjectContext = projectContext;
			// Subscribing here makes later edits to the transition refresh the preview; Dispose
			// removes the handler.
			transitionBase.PropertyChanged += OnPropertyChanged;
			Transition = transitionBase;
			Init(transitionBase);
		}

		/// <summary>
		/// Default transitions carry only an action, so condition and event are flagged as
		/// unavailable and the condition marker shows none.
		/// </summary>
		private void Init(IDefaultTransition transition)
		{
			CanHaveAction = true;
			CanHaveCondition = false;
			CanHaveEvent = false;

			ConditionContent = Resources.SearchPreview_None;
			ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;

			Action = transition.Action != null ? transition.Action.Script : string.Empty;
		}

		/// <summary>
		/// Choice transitions show a condition and an action but no event; a missing script gives
		/// an empty Condition or Action and the none marker.
		/// </summary>
		private void Init(IChoiceTransition transition)
		{
			CanHaveAction = true;
			CanHaveCondition = true;
			CanHaveEvent = false;

			Condition = transition.Condition != null ? transition.Condition.Script : string.Empty;
			Action = transition.Action != null ? transition.Action.Script : string.Empty;

			ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
			ConditionContent = transition.Condition != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
		}

		/// <summary>
		/// Event follows the transition's event, also when it is cleared.
		/// </summary>
		private void Init(ITransition transition)
		{
			CanHaveAction = true;
			CanHaveCondition = true;
			CanHaveEvent = true;

			Condition = transition.Condition != null ? transition.Condition.Script : string.Empty;
			Action = transition.Action != null ? transition.Action.Script : string.Empty;

			ActionContent = transition.Action != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;
			ConditionContent = transition.Condition != null ? SCRIPT_INDICATOR : Resources.SearchPreview_None;

			Event = transition.Event;
		}

		/// <summary>
		/// Internal transitions set nothing, so the flags and texts keep their previous values, or
		/// their defaults on the first Init.
		/// </summary>
		private void Init(IInternalTransition transition)
		{
		}

		private void Init(ITransitionBase transitionBase)
		{
			Transition = transitionBase;
			// The dynamic cast makes overload resolution use the runtime type, so the specific
			// Init above runs instead of this one chosen by static type.
			Init((dynamic) transitionBase);
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes raised by senders that are not transitions are ignored.
			var transitionBase = sender as ITransitionBase;
			if (transitionBase == null)
			{
				return;
			}

			Init(transitionBase);
		}

		public void Dispose()
		{
			Transition.PropertyChanged -= OnPropertyChanged;
		}

	}
}
