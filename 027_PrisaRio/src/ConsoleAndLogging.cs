/*
 * Shows log messages from the PsrTrace singleton on the console and runs a key loop that changes
 * how they are shown. The constructor subscribes InstanceOnNewLogMessageRecieved to the
 * singleton's new-message event. That handler filters each message by minimum level and hidden
 * categories, then prints it coloured and prefixed with its thread id. ProcessInputLoop handles F1
 * to F8 itself and gathers other typed characters into a phrase that goes to a callback on Enter.
 * Filter settings and measurement timestamps are static, so every instance shares them; F3 ends a
 * time measurement and the next shown message starts one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace PrisaRio
{
    public class ConsoleAndLogging
    {
        #region constructor

        /// <summary>
        /// Creates the trace singleton for the given event-log source and attaches the console
        /// writer; the key-list title is only set when UserInteractive holds.
        /// </summary>
        public ConsoleAndLogging(string eventlogSourceName)
        {
            PsrTrace.CreateSingleton(eventlogSourceName, false);
            PsrTrace.Instance.NewLogMessageRecieved += InstanceOnNewLogMessageRecieved;

            if(UserInteractive)
            {
                Console.Title = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName) + ": [ESC]: Anwendung Beenden, [F1] Hilfe, [F2] Console leeren, [F3] Zeitstopper togglen, F5-F8 Filtertiefe setzen";
            }
        }


        /// <summary>
        /// Static, so it needs no instance; it tears down the singleton the constructor created.
        /// </summary>
        public static void CloseListener()
        {
            PsrTrace.DestroySingleton();
        }

        #endregion constructor


        #region methods

        /// <summary>
        /// Blocks until Escape is pressed with no phrase pending. Built-in function keys are
        /// handled first, then onCustomKeyPressedAction sees every key; returning true consumes it.
        /// Only keys that are neither built-in nor consumed reach the phrase logic: Enter hands a
        /// non-empty phrase to onPhraseEntered, control characters below 0x1F discard it, anything
        /// else is appended.
        /// </summary>
        public void ProcessInputLoop(Func<ConsoleKey, bool> onCustomKeyPressedAction = null, Action<string> onPhraseEntered = null)
        {
            // Characters typed since the last Enter, Escape or control key; its length decides
            // whether Escape exits or only clears.
            var phrase = new StringBuilder();
            while(true)
            {
                var keyInfo = Console.ReadKey();

                if(keyInfo.Key == ConsoleKey.Escape)
                {
                    if(phrase.Length == 0)
                        break;

                    phrase.Clear(); //like in cmd, if you press Esc while typing a phrase, it will be deleted
                    // ReadKey has already echoed the typed characters, so a fresh line separates
                    // the discarded phrase from later output.
                    Console.WriteLine();
                }
                else
                {
                    var wasHandled = true;
                    if(keyInfo.Key == ConsoleKey.F2)
                    {
                        try
                        {
                            Console.Clear();
                        }
                        catch
                        {
                            //atm, don't care about this exception
                            //e.g. user redirects the output to file, or somehow else it is not posslbe to clear the buffer
                        }
                    }
                    else if(keyInfo.Key == ConsoleKey.F3)
                    {
                        DoTimeMeasurement();
                    }
                    else if(keyInfo.Key == ConsoleKey.F4)
                    {
                        ToggleCategoryFilterMode();
                    }
                    else if(keyInfo.Key == ConsoleKey.F5)
                    {
                        SetFilterDepth(EscalationLevels.DebugMessage);
                    }
                    else if(keyInfo.Key == ConsoleKey.F6)
                    {
                        SetFilterDepth(EscalationLevels.VerboseMessage);
                    }
                    else if(keyInfo.Key == ConsoleKey.F7)
                    {
                        SetFilterDepth(EscalationLevels.NormalMessage);
                    }
                    else if(keyInfo.Key == ConsoleKey.F8)
                    {
                        SetFilterDepth(EscalationLevels.WarningMessage);
                    }
                    else if(keyInfo.Key == ConsoleKey.F1)
                    {
                        PrintHelp();
                    }
                    else
                    {
                        wasHandled = false;
                    }


                    // A null callback yields null, which is not true, so the key counts as
                    // unconsumed; the callback also runs after a built-in key, but cannot undo
                    // that key's action.
                    if(onCustomKeyPressedAction?.Invoke(keyInfo.Key) != true)
                    {
                        if(!wasHandled)
                        {
                            // Enter on an empty phrase does nothing, so onPhraseEntered never
                            // receives an empty string.
                            if(keyInfo.Key == ConsoleKey.Enter)
                            {
                                if(phrase.Length != 0)
                                {
                                    var newPhrase = phrase.ToString();
                                    phrase.Clear();
                                    onPhraseEntered?.Invoke(newPhrase);
                                }
                            }
                            else if(keyInfo.KeyChar < '\x1f')
                            {
                                //delete phrase
                                phrase.Clear();
                                // Backspace (8), Tab (9) and function keys without a built-in
                                // action, such as F9 with KeyChar 0, all land here, so the phrase
                                // is dropped rather than edited.
                                Console.WriteLine();
                            }
                            else
                            {
                                phrase.Append(keyInfo.KeyChar);
                            }
                        }
                    }
                }
            }
        }

        private void PrintHelp()
        {
            Console.WriteLine("SHIFT+ESC: Exit");
            Console.WriteLine("F1: Show this help");
            Console.WriteLine("F2: Clear console window");
            Console.WriteLine("F3: Toggle time measurement");
            Console.WriteLine("F4: Toggle message category filter mode");
            Console.WriteLine("F5: Enable debug output mode");
            Console.WriteLine("F6: Enable verbose output mode");
            Console.WriteLine("F7: Only show normal, warning and error messages");
            Console.WriteLine("F8: Only show warning and error messages");
        }

        /// <summary>
        /// Switches between hiding nothing and hiding three categories. The handler only suppresses
        /// debug and verbose messages of hidden categories, so their warnings and errors still
        /// show.
        /// </summary>
        public void ToggleCategoryFilterMode()
        {
            if(MessageCategoriesToHide.Count == 0)
            {
                MessageCategoriesToHide.Add(PsrTraceCategories.Licensing);
                MessageCategoriesToHide.Add(PsrTraceCategories.SystemTasks);
                MessageCategoriesToHide.Add(PsrTraceCategories.TracingNotForwardedAndNotStoredInDb);

                Console.WriteLine("Hiding debug and verbose messages of " + string.Join(", ", MessageCategoriesToHide));
            }
            else
            {
                MessageCategoriesToHide.Clear();
                Console.WriteLine("Hiding of categories disabled.");
            }
        }

        /// <summary>
        /// Ends a running measurement: prints the time from its start to now and to the last shown
        /// message, then resets both timestamps. With none running it only prints a notice.
        /// TimeMeasureStart starts at static-initialisation time, so the first F3 reports the time
        /// since then.
        /// </summary>
        public void DoTimeMeasurement()
        {
            if(!UserInteractive)
                return;

            if(TimeMeasureStart != DateTime.MinValue)
            {
                DrawSeperatorLine();
                var timeDiff = DateTime.UtcNow - TimeMeasureStart;

                //if a logmessage appeared in between, write also the time difference of this event, so it will filter parallel Tasks, which are not relevant for the logical overview.
                if(TimeMeasureLastLogTime == DateTime.MinValue)
                    TimeMeasureLastLogTime = TimeMeasureStart;
                // With no shown message since the start, the last-log time falls back to the
                // start, giving a log difference of zero.
                var timeDiffLog = TimeMeasureLastLogTime - TimeMeasureStart;

                var output = new StringBuilder();
                output.Append("Zeitverbrauch: ");
                // Above 1.5 s the value prints in seconds with one decimal, otherwise as whole
                // milliseconds: 2.34 s gives 2.3s, 0.8 s gives 800ms.
                if(timeDiff.TotalSeconds > 1.5)
                {
                    output.Append(timeDiff.TotalSeconds.ToString("0.0"));
                    output.Append('s');
                }
                else
                {
                    output.Append(timeDiff.TotalMilliseconds.ToString("0."));
                    output.Append("ms");
                }

                // The second figure is added only when both durations differ in tenths of a
                // second: 2.34 s and 0.80 s truncate to 23 and 8, so both print; 2.34 s and 2.31 s
                // both give 23, so only the first prints.
                if((int)(timeDiff.TotalSeconds * 10) != (int)(timeDiffLog.TotalSeconds * 10))
                {
                    output.Append(" bis zum Tastendruck, ");

                    if(timeDiffLog.TotalSeconds > 1.5)
                    {
                        output.Append(timeDiffLog.TotalSeconds.ToString("0.0"));
                        output.Append('s');
                    }
                    else
                    {
                        output.Append(timeDiffLog.TotalMilliseconds.ToString("0."));
                        output.Append("ms");
                    }

                    output.Append(" bis Zeit der letzten Logmeldung");
                }


                Console.WriteLine(output.ToString());

                // MinValue is the no-measurement state that this method and the log handler both
                // test.
                TimeMeasureStart = TimeMeasureLastLogTime = DateTime.MinValue;
            }
            else
            {
                Console.WriteLine("Zeitberechnung wird beim nächsten Logeintrag gestartet, bis Sie wieder [F3] drücken.");
            }
        }

        /// <summary>
        /// The dash line is two columns narrower than the window, 78 dashes when the width falls
        /// back to 80, and the colour is then set to Gray, not to the previous colour.
        /// </summary>
        public void DrawSeperatorLine()
        {
            if(!UserInteractive)
                return;

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("".PadLeft(GetConsoleWindowWidth() - 2, '-'));
            Console.ForegroundColor = ConsoleColor.Gray;
        }

        #endregion methods


        #region helper functions

        /// <summary>
        /// The &gt;= filter here and the handler's comparisons depend on the numeric order of
        /// EscalationLevels; the printed list names every level not below the chosen minimum.
        /// </summary>
        private void SetFilterDepth(EscalationLevels miniumLevel)
        {
            MinimumMessageEscalationLevel = miniumLevel;
            var asText = Enum.GetValues(typeof(EscalationLevels))
                .Cast<EscalationLevels>()
                .Where(level => level >= miniumLevel)
                .Select(level => level.ToString())
                .ToList();
            if(miniumLevel == EscalationLevels.DebugMessage)
                Console.WriteLine("Es werden alle Meldungen angezeigt");
            else
                Console.WriteLine(@"Es werden nur noch folgende Meldungslevels angezeigt: {0}", string.Join(", ", asText));
        }

        /// <summary>
        /// Drops the message when output isn't interactive, when its level is below the minimum, or
        /// when it is debug or verbose and its category flags include any hidden category. A shown
        /// message starts a measurement if none runs, with a separator line, and always updates the
        /// last-log time.
        /// </summary>
        private void InstanceOnNewLogMessageRecieved(object sender, LogEventArgs logEventArgs)
        {
            if(!UserInteractive)
                return;

            if(logEventArgs.EscalationLevel < MinimumMessageEscalationLevel)
                return;

            if(MessageCategoriesToHide.Any(h => logEventArgs.Category.HasFlag(h)))
            {
                //check the escalation level about wz the log message still should be shown
                if(logEventArgs.EscalationLevel < EscalationLevels.NormalMessage)
                    return;
            }


            if(TimeMeasureStart == DateTime.MinValue)
            {
                DrawSeperatorLine();
                TimeMeasureStart = DateTime.UtcNow;
            }
            TimeMeasureLastLogTime = DateTime.UtcNow;

            // NormalMessage keeps the current colour and skips the final restore; other listed
            // levels set a colour, and an unlisted level throws ArgumentOutOfRangeException.
            var doRestoreForegroundColor = true;
            switch(logEventArgs.EscalationLevel)
            {
                case EscalationLevels.DebugMessage:
                    Console.ForegroundColor = ConsoleColor.DarkGray;
                    break;
                case EscalationLevels.VerboseMessage:
                    Console.ForegroundColor = ConsoleColor.Gray;
                    break;
                case EscalationLevels.NormalMessage:
                    doRestoreForegroundColor = false;
                    break;
                case EscalationLevels.WarningMessage:
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case EscalationLevels.ErrorMessage:
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Warnings and errors print only their first line after the thread id; further lines,
            // such as a stack trace, follow in Gray so the headline stands out.
            if(logEventArgs.EscalationLevel == EscalationLevels.ErrorMessage || logEventArgs.EscalationLevel == EscalationLevels.WarningMessage)
            {
                //write message packed
                var messagePacked = logEventArgs.Message.Split(new[] { Environment.NewLine },
                    StringSplitOptions.None);
                // The 00 format pads the thread id to two digits, so 7 prints as [07].
                Console.WriteLine("[" + logEventArgs.ManagedThreadId.ToString("00") + "] " + messagePacked[0]);

                var stacktrace = string.Join(Environment.NewLine, messagePacked.Skip(1));
                if(!string.IsNullOrWhiteSpace(stacktrace))
                {
                    //if it includes an exception stacktrace, just print info packed
                    Console.ForegroundColor = ConsoleColor.Gray;
                    Console.WriteLine(stacktrace);
                }
            }
            else if(logEventArgs.FunctionCallDurationMs > 0)
            {
                // A positive duration follows the message in a colour picked by thresholds: above
                // 1000 ms red, above 400 magenta, above 100 yellow, above 20 white, else
                // unchanged; 450 ms prints magenta. A null duration compares false and takes the
                // plain branch.
                Console.Write("[" + logEventArgs.ManagedThreadId.ToString("00") + "] " + logEventArgs.Message);

                if(logEventArgs.FunctionCallDurationMs > 1000)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    doRestoreForegroundColor = true;
                }
                else if(logEventArgs.FunctionCallDurationMs > 400)
                {
                    Console.ForegroundColor = ConsoleColor.Magenta;
                    doRestoreForegroundColor = true;
                }
                else if(logEventArgs.FunctionCallDurationMs > 100)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    doRestoreForegroundColor = true;
                }
                else if(logEventArgs.FunctionCallDurationMs > 20)
                {
                    Console.ForegroundColor = ConsoleColor.White;
                    doRestoreForegroundColor = true;
                }

                Console.WriteLine($@"({logEventArgs.FunctionCallDurationMs} ms)");
            }
            else
            {
                Console.WriteLine("[" + logEventArgs.ManagedThreadId.ToString("00") + "] " + logEventArgs.Message);
            }

            if(doRestoreForegroundColor)
                Console.ForegroundColor = ConsoleColor.Gray;
        }

        /// <summary>
        /// Categories whose debug and verbose messages are hidden; empty means none.
        /// </summary>
        private static readonly List<PsrTraceCategories> MessageCategoriesToHide = new List<PsrTraceCategories>();
        private static EscalationLevels MinimumMessageEscalationLevel = EscalationLevels.DebugMessage;

        /// <summary>
        /// Start of the running measurement, MinValue when none runs; initialised to now, so one is
        /// already running at startup.
        /// </summary>
        private static DateTime TimeMeasureStart = DateTime.UtcNow;
        /// <summary>
        /// Time of the last shown message in the current measurement, MinValue when none.
        /// </summary>
        private static DateTime TimeMeasureLastLogTime = DateTime.MinValue;

        /// <summary>
        /// Mono reports every process as non-interactive, so a terminal on stdout counts as well.
        /// </summary>
        private static bool UserInteractive => Environment.UserInteractive || !Console.IsOutputRedirected;

        /// <summary>
        /// Falls back to 80 columns when the width can't be read, as without an attached console
        /// window.
        /// </summary>
        private static int GetConsoleWindowWidth()
        {
            try { return Console.WindowWidth; }
            catch { return 80; }
        }

        private static int GetConsoleWindowHeight()
        {
            try { return Console.WindowHeight; }
            catch { return 25; }
        }

        #endregion helper functions
    }
}
