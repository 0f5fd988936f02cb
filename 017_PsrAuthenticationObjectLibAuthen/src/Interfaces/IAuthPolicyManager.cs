/*
 * Disposable business manager returning a category's policy as a JSON string.
 */
using System;

namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    public interface IAuthPolicyManager : IAuthBusinessManager, IDisposable
    {
        string GetCategoryPolicyAsJson(int category);
    }
}
