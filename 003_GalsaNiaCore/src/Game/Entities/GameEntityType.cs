using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Game.Entities
{
	/*
	 * This class is intended to be a "non-closed enum", i.e. we want to be able 
	 * to write switches on those like if they were normal enums AND have the ability
	 * to add types at run-time.
	 * By subclassing, users can then create something similar to an enum.
	*/

	public class GameEntityType
	{
		/// <summary>
		/// Registry shared by all instances; the first construction of a name wins and a second
		/// throws.
		/// </summary>
		static Dictionary<string,GameEntityType> _types = new Dictionary<string, GameEntityType> ();
		protected GameEntityType (string type)
		{
			// TypeString is assigned before the duplicate check, so the rejected instance still
			// carries the name.
			TypeString = type;
			if (_types.ContainsKey(type))
				throw new InvalidOperationException("GameEntityType "+type+" already exists!");
			_types.Add(type, this);
		}
		public string TypeString { get; private set; }

		public override string ToString ()
		{
			return TypeString;
		}

		/// <summary>
		/// Equality is by name only, so two values compare equal exactly when their TypeString
		/// strings match.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj is GameEntityType) {
				var typed = (GameEntityType)obj;
				if (typed.TypeString != null && typed.TypeString.Equals (this.TypeString))
					return true;
			}
			return false;
		}

		// delegate to wrapped string
		public override int GetHashCode ()
		{
			return TypeString.GetHashCode ();
		}

		/// <summary>
		/// Only names already constructed can be cast; an unknown name throws InvalidCastException
		/// instead of creating a new type.
		/// </summary>
		public static explicit operator GameEntityType (string s)
		{
			if (!_types.ContainsKey (s))
				throw new InvalidCastException ("Cannot cast " + s + " to GameEntityType!");
			return _types [s];
		}

		public static implicit operator string (GameEntityType g)
		{
			// A null GameEntityType throws here instead of giving a null string.
			return g.TypeString;
		}

	}
}
