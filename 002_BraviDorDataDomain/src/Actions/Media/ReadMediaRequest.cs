/*
 * Loads all media. Execute reads every AmMediaInfo from the current repository into a list inside
 * a ReadMediaResponse, which GetResponse returns. Both types are serializable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.BusinessObjects.Actions;
using BraviDor.Data.BusinessObjects.Dependencies;
using BraviDor.Data.Domain.Models.Media;
using BraviDor.Data.Domain.Persistence;

namespace BraviDor.Data.Domain.Actions.Media
{
    [Serializable]
    public class ReadMediaRequest : DataPortalRequestAction<ReadMediaResponse>
    {
        private ReadMediaResponse _response;

        public override void Execute()
        {
            // ToList enumerates the repository result once, during Execute, so the response holds
            // a concrete list rather than a deferred query.
            _response = new ReadMediaResponse
            {
                MediaInfos = ApplicationContext.Current.GetContext<IDataManagerContainer>()
                    .Current.Repository.ReadAllMedia().ToList()
            };
        }

        public override ReadMediaResponse GetResponse()
        {
            return _response;
        }
    }

    [Serializable]
    public class ReadMediaResponse
    {
        public List<AmMediaInfo> MediaInfos { get; set; }

        public ReadMediaResponse()
        {
            // The default constructor gives an empty list, so callers can enumerate it without a
            // null check.
            MediaInfos = new List<AmMediaInfo>();
        }

        public ReadMediaResponse(List<AmMediaInfo> mediaInfos)
        {
            MediaInfos = mediaInfos;
        }
    }
}
