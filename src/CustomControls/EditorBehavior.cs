using System.ComponentModel;
using Xamarin.Forms;

namespace FamilyTree.CustomControls
{
    /// <summary>
    /// Hands a CustomEditor's Placeholder and PlaceholderColor to the Editor's own placeholder,
    /// which shows while the text is empty. Text itself is never touched.
    /// </summary>
    public class EditorBehavior : Behavior<CustomEditor>
    {
        protected override void OnAttachedTo(CustomEditor editor)
        {
            base.OnAttachedTo(editor);
            editor.PropertyChanged += Editor_PropertyChanged;
            ShowPlaceholder(editor);
        }

        protected override void OnDetachingFrom(CustomEditor editor)
        {
            editor.PropertyChanged -= Editor_PropertyChanged;
            base.OnDetachingFrom(editor);
        }

        void Editor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CustomEditor.PlaceholderProperty.PropertyName
                || e.PropertyName == CustomEditor.PlaceholderColorProperty.PropertyName)
                ShowPlaceholder((CustomEditor)sender);
        }

        static void ShowPlaceholder(CustomEditor editor)
        {
            ((Editor)editor).Placeholder = editor.Placeholder;
            ((Editor)editor).PlaceholderColor = Color.FromHex(editor.PlaceholderColor);
        }
    }
}
