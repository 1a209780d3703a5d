/*
 * Validates form input with static checks that each return a Result. On failure the Result carries
 * an error message; when the input passes it is built with no message. Most checks stop at the
 * first failure, but ValidatePassword can report two messages at once. ValidateLatLon also hands
 * back the parsed number through an out parameter.
 */
using System;
using System.Text.RegularExpressions;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// Does validations of various user input
	/// </summary>
	public class Validator
	{
		/// <summary>
		/// validates an E-Mail
		/// </summary>
		/// <param name="inputEmail">the E-Mail to validate</param>
		/// <returns>result</returns>
		public static Result ValidateEmail( string inputEmail )
		{
			Result result = new Result();

			if( inputEmail == null || inputEmail.Length == 0 )
			{
				result.AddMessage("The E-Mail may not be empty.");
				return result;
			}

			// The local part allows letters, digits, '_', '-', '.' and '+'. The domain is either a
			// bracketed IPv4 prefix or one or more dot-terminated labels, followed by 2 to 4
			// letters or 1 to 3 digits and an optional closing bracket. A host with no dot
			// therefore fails.
			String strRegex = @"^([a-zA-Z0-9_\-\.\+]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
			Regex re = new Regex(strRegex);
			if( !re.IsMatch(inputEmail) )
				result.AddMessage( "E-Mail doens't seem to be a valid mail address." );

			return result;
		}



		/// <summary>
		/// validates password, password confirmation inputs
		/// </summary>
		/// <param name="pwd1">password</param>
		/// <param name="pwd2">password confirmation</param>
		/// <param name="allowEmpty">allow empty strings</param>
		/// <returns>result</returns>
		public static Result ValidatePassword( string pwd1, string pwd2, bool allowEmpty )
		{
			// Both checks always run, so a mismatch and an empty password produce two messages.
			// The comparison is by string value.
			Result result = new Result();

			if( pwd1 != pwd2 )
				result.AddMessage( "The password and its confirmation are not equal." );

			if( !allowEmpty && pwd1.Length == 0 )
				result.AddMessage( "The password may not be empty." );

			return result;
		}

 		/// <summary>
		/// validates nickname
		/// </summary>
		/// <param name="name">username</param>
		/// <returns>result</returns>
		public static Result ValidateNickname( string name, bool registration )
		{
			if( name.Length == 0 )
				return new Result("The nickname may not be empty.");

			if( registration )
			{
				// \w matches Unicode letters, digits and the underscore, so names of three or more
				// such characters, dots or hyphens pass. A name like "ab" fails.
				if( ! System.Text.RegularExpressions.Regex.IsMatch( name, "^[\\w.-]{3,}$" ) )
					return new Result( "Username must be at least 3 characters long and may contain only letters, digits, '.', '_' and '-'." );
			}

			return new Result();
		}

		/// <summary>
		/// validates plaze name
		/// </summary>
		/// <param name="name">name</param>
		/// <returns>result</returns>
		public static Result ValidatePlazeName( string name )
		{
			if( name.Length == 0 )
				return new Result("A Plaze's name may not be empty.");

			// Case-insensitive because of ToLower, so "Plazeless" is rejected too.
			if( name.ToLower() == "plazeless")
				return new Result("A Plaze may not be called \'plazeless\'");

			return new Result();
		}

		/// <summary>
		/// validates city
		/// </summary>
		/// <param name="city">city</param>
		/// <returns>result</returns>
		public static Result ValidateCity( string city )
		{
			if( city.Length == 0 )
				return new Result("The city may not be empty.");

			return new Result();
		}


		public static Result ValidateLatLon( string input, out double val )
		{
			// Blank or whitespace input is parsed as "999" instead. Parsing follows the UI
			// culture's number format, so the decimal separator depends on that culture.
			bool ret = Double.TryParse( input.Trim().Length > 0 ? input : "999",
				System.Globalization.NumberStyles.Number,
				System.Windows.Forms.Application.CurrentCulture.NumberFormat, out val );
			if( !ret )
				return new Result("The value is not a number");

			// A value equal to Plaze.UNKNOWN_COORDINATE skips the range check. Any other value,
			// including 999 from blank input if it differs from that constant, must lie within
			// ±180. On failure the out value becomes NaN.
			if( val != Plaze.UNKNOWN_COORDINATE )
			{
				if( val < -180 || val > 180 )
				{
					val = double.NaN;
					return new Result( "The value must be within the range of -180 to +180");
				}
			}

			return new Result();
		}

	}
}
