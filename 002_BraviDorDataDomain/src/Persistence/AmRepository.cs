/*
 * Static shortcuts that resolve repositories from the current application context: the
 * IAMRepository held by the data manager container for one environment, and the shared
 * IAmDtapRepository.
 */
using System;
using BraviDor.Data.BusinessObjects.Dependencies;

namespace BraviDor.Data.Domain.Persistence
{
    public static class AmRepository
    {
        public static IAMRepository GetDataManagerRepository(Guid environmentId)
        {
            return ApplicationContext.Current.GetContext<IDataManagerContainer>().GetById(environmentId).Repository;
        }

        public static IAmDtapRepository GetDtapRepository()
        {
            return ApplicationContext.Current.GetContext<IAmDtapRepository>();
        }
    }
}
