/*
 * Caches image bindings per session, keyed by data id, with the per-session instance map guarded
 * by a static lock. GetImageByDataId serves a binding from the cache, or loads the image through
 * the session's handler, builds a binding, loads its images and stores it. AddImage stores a
 * binding directly. RemoveImage drops every entry for an image id and deletes that image's files.
 * Lookups by url bypass the cache.
 */
using JalrotorThreadingLib;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Linq;
using System;
using PsrClientLayer.BindingObjects;

namespace PsrClientLayer.Singletons
{
    public sealed class SingletonDataImages : PsrBindableBase
    {
        /// <summary>
        /// Created on first use by ImageBindings; the instance methods that touch it take
        /// _imageBindingsLock.
        /// </summary>
        private ObservableDictionary<Guid, DataImageBinding> _imageBindings;

        private readonly object _imageBindingsLock = new object();
        private static readonly Dictionary<SessionId, SingletonDataImages> Instances = new Dictionary<SessionId, SingletonDataImages>();
        private static readonly object SyncLock = new object();

        private SingletonDataImages()
        {
        }

        public static SingletonDataImages GetInstance(SessionId sessionId)
        {
            lock (SyncLock)
            {
                if (!Instances.ContainsKey(sessionId))
                {
                    Instances.Add(sessionId, new SingletonDataImages());
                }

                return Instances[sessionId];
            }
        }

        /// <summary>
        /// The instance is taken out of the map before its bindings are cleared, and any error is
        /// logged instead of thrown.
        /// </summary>
        public static void DisposeInstance(SessionId sessionId)
        {
            lock (SyncLock)
            {
                try
                {
                    if (!Instances.ContainsKey(sessionId))
                    {
                        return;
                    }

                    var instance = Instances[sessionId];
                    Instances.Remove(sessionId);
                    instance?.ImageBindings?.Clear();
                }
                catch (Exception e)
                {
                    PsrTrace.ReportMessage(string.Empty, "Error when disposing SingletonDataImages", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                }
            }
        }

        /// <summary>
        /// Builds a new binding on each call and never stores it, so two calls for the same url
        /// return separate objects. Returns null when the session or the image is not found.
        /// </summary>
        public DataImageBinding GetImageByUrl(SessionId sessionId, string url, bool isUrl = true)
        {
            var dataImage = HandlerManager.GetSession(sessionId)?.DataImageHandler.SearchForDataImage(url, isUrl);
            if (dataImage == null)
            {
               return null; 
            }
            var binding = new DataImageBinding(dataImage);
            binding.LoadImages();
            return binding;
        }

        public DataImageBinding GetImageByDataId(SessionId sessionId, Guid dataId)
        {
            lock (_imageBindingsLock)
            {
                if (ImageBindings.ContainsKey(dataId))
                {
                    return ImageBindings[dataId];
                }
            }

            // The lock is released while the handler loads, so another caller can store the same
            // dataId in the meantime.
            var dataImage = HandlerManager.GetSession(sessionId)?.DataImageHandler.GetDataImageByDataId(dataId);
            // When no image is found, null is still stored under dataId, so later calls get null
            // from the cache without asking the handler again.
            DataImageBinding result = null;
            if (dataImage != null)
            {
                result = new DataImageBinding(dataImage);
                result.LoadImages();
            }

            lock (_imageBindingsLock)
            {
                try
                {
                    ImageBindings.Add(dataId, result);
                }
                catch
                {
                    // If Add fails and the key is now present, the stored binding is returned and
                    // the one just built is discarded.
                    if (ImageBindings.ContainsKey(dataId))
                    {
                        return ImageBindings[dataId];
                    }
                }
            }

            return result;
        }

        public DataImageBinding GetImageByDataImageId(Guid id)
        {
            lock (_imageBindingsLock)
            {
                // Scans all entries linearly for a binding with that image id; with no match, the
                // default pair's Value is null.
                return ImageBindings.FirstOrDefault(i => i.Value?.DataImage?.Id == id).Value;
            }
        }

        public void RemoveImage(Guid id)
        {
            lock (_imageBindingsLock)
            {
                // ToList copies the matches first, so removing keys does not change the sequence
                // being enumerated. Several data ids can share one image, and all of them are
                // removed.
                foreach (var image in ImageBindings.Where(i => i.Value?.DataImage?.Id == id).ToList())
                {
                    ImageBindings.Remove(image.Key);
                }
            }
            // File removal runs outside the lock and uses this instance's Session.
            Session.DataImageHandler.RemoveImagesFromFileSystem(id);
        }

        public DataImageBinding AddImage(Guid dataId, JalrotorDataImage dataImage)
        {
            if (dataImage == null)
            {
                return null;
            }

            // Unlike GetImageByDataId, this does not call LoadImages on the new binding.
            var dataImageBinding = new DataImageBinding(dataImage);
            lock (_imageBindingsLock)
            {
                ImageBindings.Add(dataId, dataImageBinding);
            }

           return dataImageBinding;
        }

        private ObservableDictionary<Guid, DataImageBinding> ImageBindings
        {
            get => _imageBindings ?? (_imageBindings = new ObservableDictionary<Guid, DataImageBinding>());
        }
    }
}
