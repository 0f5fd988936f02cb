/*
 * Fills the unset members of loop and task behaviour objects with defaults. It creates a new
 * object when given null, and otherwise fills and returns the same instance. For loop behaviours
 * the defaults are chosen once from the item type T. IObjectWithId and INamedObject types are cast
 * directly. Other types fall back to a reflected Guid property named ID or to Guid.Empty for the
 * id, and to ToString for the name. The nested DefaultSelectors hold these defaults, and
 * ProgressTask also uses them to report errors for objects outside a loop.
 */
using AlleRo;
using AlleLio;
using AlleLio.Language;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace PsrClientLayer.Singletons
{
    public class ProgressBehaviourFactory
    {
        /// <summary>
        /// Initializes the specified progress behavior.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="progressLoopBehaviour">The progress behavior to initialize.</param>
        /// <returns>the same progress behavior at input with the filled default values</returns>
        public static ProgressLoopBehaviour<T> Initialize<T>(ProgressLoopBehaviour<T> progressLoopBehaviour)
        {
            // Callers always get a non-null behaviour back.
            if (progressLoopBehaviour == null)
                progressLoopBehaviour = new ProgressLoopBehaviour<T>();

            #region Data ID Selector

            // The order is: the IObjectWithId interface first, then a public Guid property whose
            // upper-cased name is "ID" (so "Id" or "id" also match), and otherwise an empty id.
            // The check runs once against T, not against each item.
            if (progressLoopBehaviour.DataIdSelector == null)
            {
                if (typeof(IObjectWithId).IsAssignableFrom(typeof(T)))
                {
                    progressLoopBehaviour.DataIdSelector = DefaultSelectors.DefaultIObjectWithIdSelector;
                }
                else if (typeof(T).GetProperties().Where(x => x.PropertyType == typeof(Guid)).FirstOrDefault(x => x.Name.ToUpper() == "ID") == null)
                {
                    progressLoopBehaviour.DataIdSelector = DefaultSelectors.DefaultEmptyIdSelector;
                }
                else
                {
                    // This selector looks the property up again on each item's runtime type at
                    // every call.
                    progressLoopBehaviour.DataIdSelector = DefaultSelectors.DefaultReflectionIdSelector;
                }
            }

            #endregion Data ID Selector

            #region Data Name Selector

            // INamedObject types use DataName(). Everything else uses ToString, so a null item
            // makes the default name selector throw.
            if (progressLoopBehaviour.DataNameSelector == null)
            {
                if (typeof(INamedObject).IsAssignableFrom(typeof(T)))
                {
                    progressLoopBehaviour.DataNameSelector = DefaultSelectors.DefaultINamedObjectNameSelector;
                }
                else
                {
                    progressLoopBehaviour.DataNameSelector = DefaultSelectors.DefaultNameSelector;
                }
            }

            #endregion Data Name Selector

            #region Data Error Selector

            // The default error text depends only on the exception, not on the item.
            if (progressLoopBehaviour.DataErrorSelector == null)
            {
                progressLoopBehaviour.DataErrorSelector = DefaultSelectors.DefaultErrorSelector;
            }

            #endregion Data Error Selector


            #region Data Progress Info Selector

            // Both defaults format the DefaultProgressInfo resource, with either the item's
            // DataName() or the item itself as the argument.
            if (progressLoopBehaviour.DataProgressInfoSelector == null)
            {
                if (typeof(INamedObject).IsAssignableFrom(typeof(T)))
                {
                    progressLoopBehaviour.DataProgressInfoSelector = DefaultSelectors.DefaultINamedObjectProgressInfoFunc;
                }
                else
                {
                    progressLoopBehaviour.DataProgressInfoSelector = DefaultSelectors.DefaultProgressInfoFunc;
                }
            }

            #endregion Data Progress Info Selector
            // This is the instance that was passed in, now changed in place. A behaviour object
            // reused for another loop keeps the selectors filled here.
            return progressLoopBehaviour;
        }

        public class DefaultSelectors
        {
            internal static void DefaultFinishedAction(ProgressTask task)
            {
            }

            internal static string DefaultINamedObjectProgressInfoFunc<T1>(T1 item)
            {
                // Casts without checking, so it is only chosen when T implements INamedObject.
                return string.Format(SingletonTaskManagerResource.DefaultProgressInfo, ((INamedObject)item).DataName());
            }

            internal static string DefaultProgressInfoFunc<T1>(T1 item)
            {
                return string.Format(SingletonTaskManagerResource.DefaultProgressInfo, item);
            }

            internal static Guid DefaultIObjectWithIdSelector<T1>(T1 obj)
            {
                return ((IObjectWithId)obj).Id;
            }

            internal static Guid DefaultReflectionIdSelector<T1>(T1 obj)
            {
                // Looks only at Guid-typed public properties and takes the first whose upper-cased
                // name equals "ID".
                PropertyInfo idProperty = obj.GetType().GetProperties().Where(x => x.PropertyType == typeof(Guid)).FirstOrDefault(x => x.Name.ToUpper() == "ID");
                if (idProperty == null)
                {
                    throw new Exception("Guid Property with Name \"ID\" not found");
                }
                else
                {
                    return (Guid)idProperty.GetValue(obj);
                }
            }

            /// <summary>
            /// Used when the item type offers no id, so every error entry from such items has the
            /// same empty id.
            /// </summary>
            internal static Guid DefaultEmptyIdSelector<T1>(T1 obj)
            {
                return Guid.Empty;
            }

            internal static string DefaultINamedObjectNameSelector<T1>(T1 obj)
            {
                return ((INamedObject)obj).DataName();
            }

            internal static string DefaultNameSelector<T1>(T1 obj)
            {
                return obj.ToString();
            }

            internal static string DefaultErrorSelector<T1>(T1 obj, Exception ex)
            {
                return ExceptionHelper.GetExceptionText(ex);
            }
        }

        /// <summary>
        /// Initializes the specified progress behavior.
        /// </summary>
        /// <param name="progressBehaviour">The progress behavior to initialize.</param>
        /// <param name = "taskName"></param>
        /// <returns>the same progress behavior at input with the filled default values</returns>
        public static ProgressBehaviour Initialize(ProgressBehaviour progressBehaviour, string taskName)
        {
            // Fills three defaults: a no-op FinishedAction, a title selector, and a pass-through
            // format string.
            if (progressBehaviour == null)
                progressBehaviour = new ProgressBehaviour();

            if (progressBehaviour.FinishedAction == null)
            {
                progressBehaviour.FinishedAction = DefaultSelectors.DefaultFinishedAction;
            }

            if (progressBehaviour.DataErrorTitleSelector == null)
            {
                // The title ignores the error list and formats DefaultMultipleErrors with the
                // taskName captured at initialization.
                progressBehaviour.DataErrorTitleSelector = list => string.Format(SingletonTaskManagerResource.DefaultMultipleErrors, taskName);
            }

            if (progressBehaviour.ProgressInfoFormatString == null)
            {
                // With "{0}", SetProgressInfo leaves the text unchanged: "Saving" stays "Saving".
                progressBehaviour.ProgressInfoFormatString = "{0}";
            }

            return progressBehaviour;
        }
    }
}
