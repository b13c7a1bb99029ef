/*
 * A parameter array whose elements are string parameters. Both constructors pass everything to
 * ParameterArrayModel, with or without a size-source parameter; only the way element models are
 * created differs.
 */
using Torbetor.Multicam.Configuration.UIEngine.Services;
using System.Collections.Generic;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class StringParameterArrayModel : ParameterArrayModel
    {

        public StringParameterArrayModel(Services.Services services, IEnumerable<string> parameterIds, string arrayName) : base(services, parameterIds, arrayName)
        {
        }
        public StringParameterArrayModel(Services.Services services, IEnumerable<string> parameterIds, string arrayName, string sizeSourceParameterId) : base(services, parameterIds, arrayName, sizeSourceParameterId)
        {
        }

        protected override void InitParameterModels(IEnumerable<string> parameterIds)
        {
            // Creates one StringParameterModel per identifier, in the order given, and stores them
            // as the base ParameterModel type in the inherited list.
            _parameterModels = parameterIds.Select(x => new StringParameterModel(_services, x)).ToList<ParameterModel>();
        }
    }
}
