/*
 * Wraps three factory sequences, for results, for references and for previews, and answers
 * per-part questions. For each call it uses the first factory in the relevant sequence whose
 * CanHandleResult accepts the part in the given project context. The order of each injected
 * sequence therefore decides which factory wins when several accept a part. Each sequence is
 * enumerated again on every call. When no factory matches, string queries return an empty string,
 * part and category queries return null, and CreatePreview returns NoPreviewViewModel.Instance.
 * GetVirtualReferences is the exception: it merges the output of every reference factory without
 * any filtering.
 */
using System.Collections.Generic;
using System.Linq;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.Search.ViewModels
{
    internal class SearchResultFactories
    {
        private readonly IEnumerable<ISearchResultFactory> _resultFactories;
        private readonly IEnumerable<IReferenceSearchResultFactory> _referenceResultFactories;
        private readonly IEnumerable<ISearchPreviewFactory> _previewFactories;

        public SearchResultFactories(
            IEnumerable<ISearchResultFactory> resultFactories, 
            IEnumerable<IReferenceSearchResultFactory> referenceResultFactories,
            IEnumerable<ISearchPreviewFactory> previewFactories)
        {
            _resultFactories = resultFactories;
            _referenceResultFactories = referenceResultFactories;
            _previewFactories = previewFactories;
        }

        /// <summary>
        /// True when at least one result factory accepts the part. ReportSingleResult uses this to
        /// drop parts that no factory can describe.
        /// </summary>
        public bool CanHandleResult(IModelPart modelPart, IProjectContext projectContext)
        {
            return GetFactory(modelPart, _resultFactories, projectContext) != null;
        }

        /// <summary>
        /// Null when no result factory accepts the part, or when the accepting factory itself
        /// returns null.
        /// </summary>
        public SearchCategory GetResultCategory(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _resultFactories, projectContext);
            return resultFactory?.GetResultCategory(projectContext, modelPart);
        }

        public IModelPart GetResultJumpTarget(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _resultFactories, projectContext);
            return resultFactory?.GetJumpTarget(projectContext, modelPart);
        }

        public IModelPart GetResultIconPart(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _resultFactories, projectContext);
            return resultFactory?.GetIconPart(projectContext, modelPart);
        }

        public string GetResultName(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _resultFactories, projectContext);
            return resultFactory == null ? string.Empty : resultFactory.GetResultName(projectContext, modelPart);
        }

        /// <summary>
        /// Checks the reference factory sequence, which can accept different parts than the result
        /// sequence.
        /// </summary>
        public bool CanHandleReferenceResult(IModelPart modelPart, IProjectContext projectContext)
        {
            return GetFactory(modelPart, _referenceResultFactories, projectContext) != null;
        }

        public string GetReferenceName(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory == null ? string.Empty : resultFactory.GetReferenceName(projectContext, modelPart);
        }

        /// <summary>
        /// Takes its factory from the reference sequence, not from the result sequence.
        /// </summary>
        public string GetResultType(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory == null ? string.Empty : resultFactory.GetResultType(projectContext, modelPart);
        }

        public IModelPart GetReferencingPart(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory?.GetReferencingPart(projectContext, modelPart);
        }

        public IModelPart GetReferencingIconPart(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory?.GetReferenceIconPart(projectContext, modelPart);
        }

        public IModelPart GetReferencingJumpTarget(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory?.GetReferenceJumpTarget(projectContext, modelPart);
        }

        public string GetReferenceType(IModelPart modelPart, IProjectContext projectContext)
        {
            var resultFactory = GetFactory(modelPart, _referenceResultFactories, projectContext);
            return resultFactory == null ? string.Empty : resultFactory.GetReferenceType(projectContext, modelPart);
        }

        /// <summary>
        /// Every reference factory contributes, whether or not it accepts the part. SelectMany is
        /// lazy, so the factories are called only when the result is enumerated, and again on each
        /// enumeration.
        /// </summary>
        public IEnumerable<IModelPart> GetVirtualReferences(IModelPart modelPart, IProjectContext projectContext)
        {
            return _referenceResultFactories.SelectMany(f => f.GetVirtualReferences(projectContext, modelPart));
        }

        public ISearchPreviewViewModel CreatePreview(IModelPart modelPart, IProjectContext projectContext)
        {
            var factory = GetFactory(modelPart, _previewFactories, projectContext);

            return factory == null ? NoPreviewViewModel.Instance : factory.CreatePreview(projectContext, modelPart);
        }

        /// <summary>
        /// FirstOrDefault returns default(T), which is null for these interface types, when the
        /// sequence is empty or no factory accepts the part.
        /// </summary>
        private T GetFactory<T>(IModelPart modelPart, IEnumerable<T> factories, IProjectContext projectContext)
            where T : ISearchFactory
        {
            return factories.FirstOrDefault(f => f.CanHandleResult(projectContext, modelPart));
        }
    }
}
