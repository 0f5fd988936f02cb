using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Extensions
{
  public static class SealExtensions
  {
    /// <summary>
    /// What the user may do with the seal on the data, as the server tells it.
    /// </summary>
    public static SealOpenType GetSealOpenType(this JalrotorSeal seal, SessionId sessionId, Guid dataId, Guid userId, bool ignoreSealKey = false)
    {
      return HandlerManager.GetSession(sessionId).SealHandler.GetSealOpenType(seal, dataId, userId, ignoreSealKey);
    }

    /// <summary>
    /// The key releases of the seal, only those requested by the legitimate and only those of the
    /// keys held by the key legitimate; a null id does not filter.
    /// </summary>
    public static List<JalrotorSealKeyRelease> FilterSealKeyReleases(this JalrotorSeal seal, Guid? legitimateId, Guid? keyLegitimateId)
    {
      return seal?.Keys?.Where(k => keyLegitimateId == null || k.LegitimateId == keyLegitimateId)
        .SelectMany(k => k.KeyReleases ?? new List<JalrotorSealKeyRelease>())
        .Where(r => legitimateId == null || r.LegitimateId == legitimateId).ToList();
    }

    /// <summary>
    /// A release request is valid for the seal's release run time, in hours.
    /// </summary>
    public static DateTime? GetRequestValidDate(this JalrotorSeal seal, DateTime? requestDate)
    {
      return requestDate?.AddHours(seal.ReleaseRunTime);
    }

    /// <summary>
    /// The reason of the latest release request of the legitimate.
    /// </summary>
    public static string GetRequestReason(this JalrotorSeal seal, Guid legitimateId)
    {
      return seal.FilterSealKeyReleases(legitimateId, null)?.OrderByDescending(r => r.RequestTimeStamp).FirstOrDefault()?.RequestDescription;
    }
  }
}
