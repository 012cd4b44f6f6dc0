using System.Linq;

namespace Jaldanex.Guide.Studio.Model.Elements.Script
{
    /// <summary>
    /// A script: the text of an action, condition, read, write, length or trigger function.
    /// </summary>
    public interface IScriptFunction : IModelElement
    {
        /// <summary>
        /// The script text.
        /// </summary>
        string Script { get; }
    }

    /// <summary>
    /// The triggers of a script: the data items, events and properties whose change runs it.
    /// </summary>
    public interface IScriptTriggers : IModelElement
    {
    }

    /// <summary>
    /// A value computed and stored by scripts.
    /// </summary>
    public interface IScriptedValue : IModelElement
    {
        /// <summary>The read script, or null.</summary>
        IScriptFunction Read { get; }

        /// <summary>The write script, or null.</summary>
        IScriptFunction Write { get; }

        /// <summary>The trigger script, or null.</summary>
        IScriptFunction OnTrigger { get; }
    }

    /// <summary>
    /// A list value computed and stored by scripts.
    /// </summary>
    public interface IScriptedListValue : IModelElement
    {
        /// <summary>The read script, or null.</summary>
        IScriptFunction Read { get; }

        /// <summary>The write script, or null.</summary>
        IScriptFunction Write { get; }

        /// <summary>The length script, or null.</summary>
        IScriptFunction Length { get; }

        /// <summary>The trigger script, or null.</summary>
        IScriptFunction OnTrigger { get; }
    }

    /// <summary>
    /// A value chosen by a condition script.
    /// </summary>
    public interface IConditionalScript : IModelElement
    {
        /// <summary>The condition script, or null.</summary>
        IScriptFunction Condition { get; }
    }

    /// <summary>
    /// The script element; its name tells its role in the owner ("Action", "Condition", "Read"...).
    /// </summary>
    public class ScriptFunction : ModelElement, IScriptFunction
    {
        /// <inheritdoc />
        public string Script
        {
            get { return GetValue<string>("script"); }
            set { SetValue("script", value); }
        }

        /// <summary>
        /// Tells the owner too, under the script's role.
        /// </summary>
        protected internal override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            Parent?.OnPropertyChanged(Name);
        }
    }

    /// <summary>
    /// The base of elements that own scripts and script triggers.
    /// </summary>
    public abstract class ScriptOwner : ModelElement
    {
        /// <summary>
        /// Creates the owner.
        /// </summary>
        protected ScriptOwner()
        {
            Functions = CreateCollection<IScriptFunction>(nameof(Functions));
            TriggerLists = CreateCollection<IScriptTriggers>(nameof(TriggerLists));
        }

        /// <summary>
        /// The scripts.
        /// </summary>
        public ModelCollection<IScriptFunction> Functions { get; }

        /// <summary>
        /// The triggers.
        /// </summary>
        public ModelCollection<IScriptTriggers> TriggerLists { get; }

        /// <summary>
        /// The script of that role, or null.
        /// </summary>
        public IScriptFunction GetScript(string role)
        {
            return Functions.FirstOrDefault(f => ((ModelElement)f).Name == role);
        }

        /// <summary>
        /// Sets the text of the script of that role (null removes the script).
        /// </summary>
        public void SetScript(string role, string text)
        {
            var function = (ScriptFunction)GetScript(role);
            if (text == null)
            {
                function?.Remove();
                return;
            }

            if (function == null)
            {
                function = new ScriptFunction { Name = role };
                Functions.Add(function);
            }

            function.Script = text;
        }

        /// <summary>
        /// Tells about a script change under the script's role.
        /// </summary>
        protected internal override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(Functions))
            {
                base.OnPropertyChanged(null);
            }
        }
    }

    /// <summary>
    /// The script triggers element: its values refer to the triggers.
    /// </summary>
    public class ScriptTriggers : ModelElement, IScriptTriggers
    {
    }

    /// <summary>The scripted value element.</summary>
    public class ScriptedValue : ScriptOwner, IScriptedValue
    {
        /// <inheritdoc />
        public IScriptFunction Read => GetScript(nameof(Read));

        /// <inheritdoc />
        public IScriptFunction Write => GetScript(nameof(Write));

        /// <inheritdoc />
        public IScriptFunction OnTrigger => GetScript(nameof(OnTrigger));
    }

    /// <summary>The scripted list value element.</summary>
    public class ScriptedListValue : ScriptOwner, IScriptedListValue
    {
        /// <inheritdoc />
        public IScriptFunction Read => GetScript(nameof(Read));

        /// <inheritdoc />
        public IScriptFunction Write => GetScript(nameof(Write));

        /// <inheritdoc />
        public IScriptFunction Length => GetScript(nameof(Length));

        /// <inheritdoc />
        public IScriptFunction OnTrigger => GetScript(nameof(OnTrigger));
    }

    /// <summary>The conditional script element.</summary>
    public class ConditionalScript : ScriptOwner, IConditionalScript
    {
        /// <inheritdoc />
        public IScriptFunction Condition => GetScript(nameof(Condition));
    }

    /// <summary>
    /// A position in the text of a script.
    /// </summary>
    public class TextLocationPart : IModelPart
    {
        /// <summary>
        /// The location at <paramref name="position"/> in <paramref name="script"/>.
        /// </summary>
        public TextLocationPart(IScriptFunction script, int position, int length = 0)
        {
            Parent = script;
            Position = position;
            Length = length;
        }

        /// <summary>
        /// The script.
        /// </summary>
        public IModelPart Parent { get; }

        /// <summary>
        /// The character position in the script text.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// The length of the located text.
        /// </summary>
        public int Length { get; }

        /// <summary>
        /// Equal when script, position and length are.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is TextLocationPart other && Equals(Parent, other.Parent) && Position == other.Position && Length == other.Length;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return (Parent?.GetHashCode() ?? 0) ^ Position;
        }
    }
}
