/*
 * Behavior for a ListBox that listens to changes in its item collection and, after each change,
 * scrolls the selected item into view. It subscribes on attach and unsubscribes on detach, so the
 * handler lasts only as long as the association.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace onlineClass.CustomButton
{
    public class ListBoxScrollToBottomBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            ((INotifyCollectionChanged)this.AssociatedObject.Items).CollectionChanged += ListBoxScrollToBottomBehavior_CollectionChanged;
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
            ((INotifyCollectionChanged)this.AssociatedObject.Items).CollectionChanged -= ListBoxScrollToBottomBehavior_CollectionChanged;
        }
        private void ListBoxScrollToBottomBehavior_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Index 0 and -1 (no selection) both skip the scroll, so only a selected item after
            // the first is brought into view.
            if (this.AssociatedObject.HasItems && this.AssociatedObject.SelectedIndex > 0)
            {
                this.AssociatedObject.ScrollIntoView(this.AssociatedObject.Items[this.AssociatedObject.SelectedIndex]);
            }
        }
    }
}
