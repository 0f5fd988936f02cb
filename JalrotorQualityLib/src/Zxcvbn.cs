using System.Collections.Generic;
using System.Linq;
using Zxcvbn.Matcher;

namespace JalrotorQualityLib
{
    /// <summary>
    /// Password strength estimate of the zxcvbn-core package, with suggestions drawn from the
    /// weakest parts it found.
    /// </summary>
    public class Zxcvbn
    {
        public static Zxcvbn Instance { get; } = new Zxcvbn();

        private readonly global::Zxcvbn.Zxcvbn _zxcvbn = new global::Zxcvbn.Zxcvbn(global::Zxcvbn.Translation.English);

        public ZxcvbnResult EvaluatePassword(string password, IEnumerable<string> userInputs)
        {
            var result = _zxcvbn.EvaluatePassword(password ?? string.Empty, userInputs);
            var suggestions = new List<Suggestion>();
            // Scores 3 and 4 are strong enough to need no advice.
            if (result.Score < 3)
            {
                suggestions.Add(Suggestion.AddAnotherWordOrTwo);
                foreach (var match in result.MatchSequence.OrderByDescending(m => m.Token.Length))
                {
                    switch (match)
                    {
                        case SpatialMatch _:
                            suggestions.Add(Suggestion.UseLongerKeyboardPattern);
                            break;
                        case RepeatMatch _:
                            suggestions.Add(Suggestion.AvoidRepeatedWordsAndChars);
                            break;
                        case SequenceMatch _:
                            suggestions.Add(Suggestion.AvoidSequences);
                            break;
                        case DateMatch _:
                            suggestions.Add(Suggestion.AvoidDatesAndYears);
                            break;
                        case L33tDictionaryMatch _:
                            suggestions.Add(Suggestion.PredictableSubstitutionsDoNotHelp);
                            break;
                        case DictionaryMatch _ when match.Token.Length > 1 && match.Token.All(char.IsUpper):
                            suggestions.Add(Suggestion.AllUppercaseDoesNotHelp);
                            break;
                        case DictionaryMatch _ when char.IsUpper(match.Token[0]):
                            suggestions.Add(Suggestion.CapitalizationDoesNotHelp);
                            break;
                        case DictionaryMatch _:
                            break;
                        default:
                            if (match.Pattern == "year")
                            {
                                suggestions.Add(Suggestion.AvoidRecentYears);
                            }
                            break;
                    }
                }
            }
            return new ZxcvbnResult { CrackTime = result.CrackTime, Suggestions = suggestions.Distinct().ToList() };
        }
    }
}
