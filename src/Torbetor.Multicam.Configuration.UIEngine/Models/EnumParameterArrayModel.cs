/*
 * Array model whose cells are enum parameters; the base constructors call InitParameterModels,
 * which builds one EnumParameterModel per ID, in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Torbetor.Multicam.Configuration.UIEngine.Services;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class EnumParameterArrayModel : ParameterArrayModel
    {
        public EnumParameterArrayModel(Services.Services services, IEnumerable<string> parameterIds, string arrayName) : base(services, parameterIds, arrayName)
        {
        }

        public EnumParameterArrayModel (Services.Services services, IEnumerable<string> parameterIds, string arrayName, string sizeSourceParameterId) : base(services, parameterIds, arrayName, sizeSourceParameterId)
        {
        }

        protected override void InitParameterModels(IEnumerable<string> parameterIds)
        {
            // Called by the base constructor right after _services is assigned, so the models can
            // use it; the row labels are built from this list next.
            _parameterModels = (
                from x in parameterIds
                select new EnumParameterModel(_services, x)
            ).ToList<ParameterModel>();
        }
    }
}
