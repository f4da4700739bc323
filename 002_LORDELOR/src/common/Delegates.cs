namespace LORDELOR.common {
	/// <summary>
	/// 	A collection of class-encapsulated delegates to emulate function pointers in a type-safe manner
	/// 
	/// 	I know this looks a bit odd, but separating a delegate from its class shows you,
	/// 	as a developer, its intention and signature at first glance.
	/// </summary>
	public class Delegates {
		/// <summary>
		/// The private constructor prevents instances; the class only hosts delegate types.
		/// </summary>
		private Delegates() {	}
		/// <summary>
		/// Parameterless predicate.
		/// </summary>
		public delegate bool BooleanDelegate();
	}
}
