/*
 * Exposes the PSR service's data image operations as client methods. Each method forwards its
 * arguments in one lambda to the shared Connection's PsrServiceOperation and returns what that
 * call yields. Besides lookup, listing, add, update and delete, it offers queries for changes
 * since a date and raw icon and logo streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class DataImageOperations
    {
        /// <summary>
        /// Set once in the constructor; every call in this class goes through it.
        /// </summary>
        private readonly Connection _connection;

        public DataImageOperations(Connection connection)
        {
            _connection = connection;
        }

        public JalrotorDataImage GetDataImage(Guid id)
        {
            return _connection.PsrServiceOperation(
                x => x.GetDataImage(id));
        }

        public IList<JalrotorDataImage> GetDataImageList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(
                x => x.GetDataImageList(filter));
        }

        /// <summary>
        /// Takes the same date as GetChangedImageIdsSinceDate but returns whole images rather than
        /// only their ids.
        /// </summary>
        public IList<JalrotorDataImage> GetChangedImagesSinceDate(DateTime date)
        {
            return _connection.PsrServiceOperation(
                x => x.GetChangedImagesSinceDate(date));
        }

        public IList<Guid> GetChangedImageIdsSinceDate(DateTime date)
        {
            return _connection.PsrServiceOperation(
                x => x.GetChangedImageIdsSinceDate(date));
        }

        public JalrotorDataImage AddDataImage(JalrotorDataImage dataImage)
        {
            return _connection.PsrServiceOperation(
                x => x.AddDataImage(dataImage));
        }

        public JalrotorDataImage UpdateDataImage(JalrotorDataImage dataImage)
        {
            return _connection.PsrServiceOperation(
                x => x.UpdateDataImage(dataImage));
        }

        public void DeleteDataImage(JalrotorDataImage dataImage)
        {
            _connection.PsrServiceOperation(
                x => x.DeleteDataImage(dataImage));
        }

        /// <summary>
        /// GetIcon and GetLogo call the service methods GetDataImageIcon and GetDataImageLogo. The
        /// returned streams are not disposed here, so the caller must close them.
        /// </summary>
        public Stream GetIcon(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetDataImageIcon(id));
        }

        public Stream GetLogo(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetDataImageLogo(id));
        }

        public JalrotorDataImage GetDataImageByDataId(Guid dataId)
        {
            return _connection.PsrServiceOperation(x=> x.GetDataImageByDataId(dataId));
        }

        /// <summary>
        /// isUrl defaults to true, so a plain call forwards true along with searchValue.
        /// </summary>
        public JalrotorDataImage SearchForDataImage(string searchValue, bool isUrl = true)
        {
            return _connection.PsrServiceOperation(x => x.SearchForDataImage(searchValue, isUrl));
        }
    }
}
