/*
 * Disposable business manager reading a named option as a nullable int.
 */
using System;

namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    public interface IAuthOptionManager : IAuthBusinessManager, IDisposable
    {
        int? GetOptionAsInt(string name, Guid dataId);
    }
}
