// Stand-in for the maker's device library (Belvovex.Devices.dll): the measured vectors a controller offers to the diagram.
using System.Collections.Generic;
using System.Drawing;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// A measuring command sets vectors from the worker thread; Update, called by the host's
    /// timer, publishes them to the diagram in one piece.
    /// </summary>
    public class Display
    {
        private readonly object _sync = new object();
        private readonly Dictionary<string, DisplayVector> _pending = new Dictionary<string, DisplayVector>();
        private DisplayVector[] _vectors = new DisplayVector[0];

        /// <summary>The vectors published by the last Update.</summary>
        public IList<DisplayVector> Vectors
        {
            get { return _vectors; }
        }

        /// <summary>Sets or replaces the vector of that name; shown after the next Update.</summary>
        public void SetVector(string name, double magnitude, double angle, Color color)
        {
            lock (_sync)
                _pending[name] = new DisplayVector(name, magnitude, angle, color);
        }

        public void Update()
        {
            lock (_sync)
                _vectors = new List<DisplayVector>(_pending.Values).ToArray();
        }
    }

    public class DisplayVector
    {
        public DisplayVector(string name, double magnitude, double angle, Color color)
        {
            Name = name;
            Magnitude = magnitude;
            Angle = angle;
            Color = color;
        }

        public string Name { get; private set; }

        public double Magnitude { get; private set; }

        /// <summary>Degrees.</summary>
        public double Angle { get; private set; }

        public Color Color { get; private set; }
    }
}
