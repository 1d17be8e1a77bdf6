/*
 * Switches a templated control between the "Active" and "Inactive" visual states to follow a bool
 * dependency property whose default is true. Each change to IsActive reaches UpdateState through
 * the property-changed callback. Until the template is applied, the chosen transitions are queued
 * in pendingActions. OnApplyTemplate replays them in order and then sets the list to null, so
 * later changes go straight to VisualStateManager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace App.Views
{
    [TemplateVisualState(GroupName = "ActiveStates", Name = "Active")]
    [TemplateVisualState(GroupName = "ActiveStates", Name = "Inactive")]
    public sealed partial class ActiveStateControl : Control
    {
        public ActiveStateControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The default is true. A default value raises no change callback, so the initial Active
        /// state comes only from the UpdateState call in OnApplyTemplate.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(ActiveStateControl),
            new PropertyMetadata(true, OnIsActiveChanged));

        static ActiveStateControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActiveStateControl), new FrameworkPropertyMetadata(typeof(ActiveStateControl)));

        }

        /// <summary>
        /// This list is non-null until OnApplyTemplate finishes. UpdateState treats null as the
        /// sign that the template exists and transitions can run at once.
        /// </summary>
        List<Action> pendingActions = new List<Action>();

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ActiveStateControl;
            if (control == null)
            { return; }

            control.UpdateState();
        }


        public bool IsActive
        {
            get
            {
                return (bool)GetValue(IsActiveProperty);
            }
            set
            {
                SetValue(IsActiveProperty, value);
            }
        }

        private void UpdateState()
        {
            Action action;

            if (!IsActive)
            {
                action = GoToInactiveState;
            }
            else
            {
                action = GoToActiveState;
            }

            // While the template is not yet applied, the transition is appended for later replay
            // instead of being run now.
            if (pendingActions != null)
            {
                pendingActions.Add(action);
            }
            else
            {
                action.Invoke();
            }
        }


        public override void OnApplyTemplate()
        {
            // This queues the transition for the current IsActive value as the last entry. After
            // the replay, the visual state therefore matches the property even if no change
            // callback ever fired.
            UpdateState();
            base.OnApplyTemplate();


            if (pendingActions != null)
            {
                foreach (var action in pendingActions)
                {
                    action();
                }
            }
            // After this, UpdateState invokes actions directly. If the template is applied again,
            // the current state is set immediately, because the list is already null.
            pendingActions = null;
        }

        private void GoToInactiveState()
        {
            VisualStateManager.GoToState(this, "Inactive", true);
        }

        private void GoToActiveState()
        {
            VisualStateManager.GoToState(this, "Active", true);
        }




    }
}
