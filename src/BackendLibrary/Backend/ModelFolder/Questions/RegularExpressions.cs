/*
 * Checks user-typed text against fixed patterns. The completed-value checks trim the text first
 * and reject null or blank input. InputPhoneNumber checks text while it is still being typed.
 */
using System.Text.RegularExpressions;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>
    /// Checks of the text the user enters (e-mail, phone, number)
    /// </summary>
    public static class RegularExpressions
    {
        private const string EmailPattern = @"^[^@\s\]\[]+@[^@\s\]\[]+\.[^@\s\]\[]+$";
        /// <summary>
        /// Allows 5–20 characters made of digits, spaces, dashes and brackets, with an optional
        /// leading +.
        /// </summary>
        private const string PhonePattern = @"^\+?[\d\s\-\(\)]{5,20}$";
        /// <summary>
        /// Accepts a dot or a comma as the decimal separator, so "-12,5" passes, while "12." and
        /// ".5" fail.
        /// </summary>
        private const string NumberPattern = @"^-?\d+([\.,]\d+)?$";
        /// <summary>
        /// The lower bound is 0, so an empty or partly typed number is accepted while the user
        /// types.
        /// </summary>
        private const string PhoneInputPattern = @"^\+?[\d\s\-\(\)]{0,20}$";

        public static bool IsEmailCorrect(string text)
        {
            return !string.IsNullOrWhiteSpace(text) && Regex.IsMatch(text.Trim(), EmailPattern);
        }

        public static bool IsPhoneCorrect(string text)
        {
            // The pattern alone would accept "(- )-)" and similar strings, so at least 5 digits
            // are also required. "+7 (99)" has 3 digits and fails.
            return !string.IsNullOrWhiteSpace(text) && Regex.IsMatch(text.Trim(), PhonePattern) && Regex.Matches(text, @"\d").Count >= 5;
        }

        public static bool IsNumberCorrect(string text)
        {
            return !string.IsNullOrWhiteSpace(text) && Regex.IsMatch(text.Trim(), NumberPattern);
        }

        /// <summary>A phone number being typed: only digits, a leading +, spaces, dashes and brackets</summary>
        public static bool InputPhoneNumber(string text)
        {
            return text != null && Regex.IsMatch(text, PhoneInputPattern);
        }
    }
}
