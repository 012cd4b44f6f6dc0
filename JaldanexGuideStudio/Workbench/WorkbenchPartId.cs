namespace Jaldanex.Guide.Studio.Workbench
{
    /// <summary>
    /// Identifies one open part of the workbench: the id of the factory that made it and a number that tells
    /// several parts of the same factory apart.
    /// </summary>
    public sealed class WorkbenchPartId
    {
        /// <summary>
        /// Creates the id of the <paramref name="instance"/>-th part made by the factory <paramref name="factoryId"/>.
        /// </summary>
        public WorkbenchPartId(string factoryId, int instance)
        {
            FactoryId = factoryId;
            Instance = instance;
        }

        /// <summary>
        /// The id of the factory that made the part.
        /// </summary>
        public string FactoryId { get; }

        /// <summary>
        /// The number of the part among the parts of its factory.
        /// </summary>
        public int Instance { get; }

        /// <summary>
        /// True for an id with the same factory id and number.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is WorkbenchPartId other && other.FactoryId == FactoryId && other.Instance == Instance;
        }

        /// <summary>
        /// A hash code over the factory id and the number.
        /// </summary>
        public override int GetHashCode()
        {
            return (FactoryId?.GetHashCode() ?? 0) * 31 + Instance;
        }

        /// <summary>
        /// The id in the form factory-id#number.
        /// </summary>
        public override string ToString()
        {
            return FactoryId + "#" + Instance;
        }
    }
}
