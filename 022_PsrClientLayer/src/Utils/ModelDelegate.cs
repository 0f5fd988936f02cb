/*
 * Lets non-UI code request dialogs and exception displays through static delegate fields that the
 * host sets. Each Show method invokes its delegate only when one is set. With no handler,
 * ShowDialogInsertPassword returns null and the other methods do nothing. A later assignment to a
 * field replaces the earlier handler.
 */
using AlleRo;
using System;
using System.Windows;

namespace PsrClientLayer.Utils
{
   public static class ModelDelegate
   {
      public static Func<ShowDialogInsertPasswordArgs, string> OnShowDialogInsertPassword;
      public static Action<ShowDialogArgs> OnShowDialog;
      public static Action<ShowExceptionArgs> OnShowException;

      public static string ShowDialogInsertPassword(ShowDialogInsertPasswordArgs args)
      {
         return OnShowDialogInsertPassword?.Invoke(args);
      }

      public static void ShowDialog(ShowDialogArgs args)
      {
         OnShowDialog?.Invoke(args);
      }

      /// <summary>
      /// show exception handler
      /// </summary>
      /// <param name="args">exception arguments</param>
      public static void ShowException(ShowExceptionArgs args)
      {
        OnShowException?.Invoke(args);
      }

      /// <summary>
      /// show exception handler
      /// </summary>
      /// <param name="ex">exception occured</param>
      public static void ShowException(Exception ex)
      {
         // Wraps the bare exception in an args object so both overloads reach the same handler.
         ShowException(new ShowExceptionArgs() { Exception = ex });
      }
   }

   public class ShowDialogInsertPasswordArgs
   {
      public string Title;
      public string Message;
      public Func<byte[], bool> CheckPasswordFunc;
      /// <summary>
      /// Defaults to true, so confirmation is required unless a caller clears it.
      /// </summary>
      public bool ConfirmPasswordRequired = true;
   }

   public class ShowDialogArgs
   {
      public string InformationText;
      public string Title;
      public MessageBoxImage MessageBoxImage;
      public MessageBoxButton MessageBoxButton;
   }
}
