// Stand-in for InControl's PlayerActionSet, PlayerAction, PlayerTwoAxisAction and BindingListenOptions (the InControl plug-in is not available here): actions read their key and pad bindings each time they are asked; Save/Load write the bindings as text lines "action<TAB>device:control...". Nothing in src starts a listen for a new binding (no ListenForBinding call), so the listen options are only kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace InControl
{
    public class PlayerAction : OneAxisInputControl
    {
        internal readonly string name;
        internal readonly List<BindingSource> bindings = new List<BindingSource>();

        internal PlayerAction(string name)
        {
            this.name = name;
            read = last => bindings.Count == 0 ? 0f : bindings.Max(binding => binding.GetValue(last));
        }

        public void AddDefaultBinding(InputControlType control)
        {
            AddBinding(new DeviceBindingSource(control));
        }

        public void AddDefaultBinding(Key key)
        {
            AddBinding(new KeyBindingSource(key));
        }

        internal void AddBinding(BindingSource binding)
        {
            if (!bindings.Any(b => b == binding))
            {
                bindings.Add(binding);
            }
        }

        // A listen is never started here (see the header), so there is none to stop.
        public void StopListeningForBinding()
        {
        }
    }

    public class PlayerTwoAxisAction : TwoAxisInputControl
    {
        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
            : base(last => (positiveX.read(last) - negativeX.read(last), positiveY.read(last) - negativeY.read(last)))
        {
        }
    }

    public enum BindingSourceRejectionType { }

    public class BindingListenOptions
    {
        public bool IncludeUnknownControllers;
        public uint MaxAllowedBindings;
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
        public Action<PlayerAction, BindingSource, BindingSourceRejectionType> OnBindingRejected;
    }

    public abstract class PlayerActionSet
    {
        readonly List<PlayerAction> actions = new List<PlayerAction>();

        public BindingListenOptions ListenOptions = new BindingListenOptions();

        protected PlayerAction CreatePlayerAction(string name)
        {
            PlayerAction action = new PlayerAction(name);
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
        }

        public string Save()
        {
            StringBuilder data = new StringBuilder();
            foreach (PlayerAction action in actions)
            {
                data.Append(action.name);
                foreach (BindingSource binding in action.bindings)
                {
                    data.Append('\t').Append(binding.DeviceName).Append(':').Append(binding.Name);
                }
                data.Append('\n');
            }
            return data.ToString();
        }

        // Each saved action gets exactly its saved bindings; actions absent from the data keep theirs.
        public void Load(string data)
        {
            foreach (string line in data.Split('\n'))
            {
                string[] parts = line.Split('\t');
                PlayerAction action = actions.FirstOrDefault(a => a.name == parts[0]);
                if (action == null)
                {
                    continue;
                }
                action.bindings.Clear();
                foreach (string part in parts.Skip(1))
                {
                    BindingSource binding = BindingSource.Parse(part);
                    if (binding != null)
                    {
                        action.AddBinding(binding);
                    }
                }
            }
        }
    }
}
