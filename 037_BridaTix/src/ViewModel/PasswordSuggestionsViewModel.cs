/*
 * Turns a set of password suggestions into a bindable collection and a single display text.
 * SetData replaces the collection's contents and then rebuilds the text from localized resource
 * strings keyed by each suggestion's ToString().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using AlleRo;
using JalrotorQualityLib;
using AlleLio.Language;

namespace BridaTix.ViewModel {
    public class PasswordSuggestionsViewModel : ViewModelBase {
        private string _currentSuggestionsText;
        private AddRangeObservableCollection<Suggestion> _currentSuggestions;

        public PasswordSuggestionsViewModel() {
            CurrentSuggestions = new AddRangeObservableCollection<Suggestion>();
        }

        public void SetData(IEnumerable<Suggestion> suggestions) {
            CurrentSuggestions.SetRange(suggestions);

            var hasMoreThanOneSuggestion = CurrentSuggestions.Count > 1;
            // Bullets are added only for two or more items: two suggestions give "- textA",
            // newline, "- textB", while one gives just "textA". TrimEnd removes the last newline,
            // and an empty input gives an empty string. A missing resource returns null, which
            // concatenates as nothing.
            CurrentSuggestionsText = CurrentSuggestions.Aggregate("", (current, next) => current + (hasMoreThanOneSuggestion ? "- " : "") +
                                                                      PasswordSuggestionResource.ResourceManager.GetString(next.ToString()) +
                                                                      Environment.NewLine)
                                                       .TrimEnd();
        }

        public string CurrentSuggestionsText {
            get => _currentSuggestionsText;
            set => SetProperty(ref _currentSuggestionsText, value, () => CurrentSuggestionsText);
        }

        public AddRangeObservableCollection<Suggestion> CurrentSuggestions {
            get => _currentSuggestions;
            set => SetProperty(ref _currentSuggestions, value, () => CurrentSuggestions);
        }
    }
}
