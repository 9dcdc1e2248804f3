using System;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Marks a data class whose contract is kept as a template for the server's schema; false
    /// leaves it out of the template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProtoContractTemplateAttribute : Attribute
    {
        public ProtoContractTemplateAttribute() : this(true)
        {
        }

        public ProtoContractTemplateAttribute(bool includeInTemplate)
        {
        }

    }
}
