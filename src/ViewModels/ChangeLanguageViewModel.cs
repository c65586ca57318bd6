/*
 * Binds the chosen language id and writes each new value straight into the global
 * LoginUser.Language. It starts from the current global value.
 */
using FamilyTree.Collections;

namespace FamilyTree.ViewModels
{
    class ChangeLanguageViewModel: ObservableObject
    {
        private int _languageId;
        public int LanguageId
        {
            get { return _languageId; }
            set { Set(() => LanguageId, ref _languageId, value); LoginUser.Language = _languageId;  OnPropertyChanged("LanguageId"); }
        }

        public ChangeLanguageViewModel()
        {
            LanguageId = LoginUser.Language;
        }
    }
}
