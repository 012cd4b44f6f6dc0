using System;
using System.Collections.Generic;
using Jaldanex.Guide.Studio.Model.Elements;

namespace Jaldanex.Guide.Studio.ObjectDatabase
{
    /// <summary>
    /// A committed state of the object database. Equal versions are the same state.
    /// </summary>
    public interface IVersion
    {
        /// <summary>
        /// The number of the commit, counted from 0 when the project opened.
        /// </summary>
        int Number { get; }
    }

    /// <summary>
    /// The database as seen by the program.
    /// </summary>
    public interface IDatabaseView
    {
        /// <summary>
        /// The version the model shows; a new one after each commit.
        /// </summary>
        IVersion CheckedOutVersion { get; }

        /// <summary>
        /// Raised after each commit, once the new version is checked out.
        /// </summary>
        event EventHandler CheckedOutVersionChanged;

        /// <summary>
        /// The references from elements of the model to <paramref name="referenced"/> (or to a part of it).
        /// </summary>
        IEnumerable<ReferencePart> FindReferences(IModelPart referenced);
    }

    /// <summary>
    /// A version number.
    /// </summary>
    public sealed class Version : IVersion
    {
        /// <summary>
        /// Creates the version of commit <paramref name="number"/>.
        /// </summary>
        public Version(int number)
        {
            Number = number;
        }

        /// <inheritdoc />
        public int Number { get; }

        /// <summary>
        /// Equal when the numbers are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Version other && other.Number == Number;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return Number;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return "v" + Number;
        }
    }
}
