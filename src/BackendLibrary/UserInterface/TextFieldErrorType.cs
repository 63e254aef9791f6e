/*
 * Identifies which input field an error text belongs to when both are passed to
 * IFrontend.SetTextFieldError, covering registration, SMS code and bank card fields.
 */
namespace BackendLibrary.UserInterface
{
    public enum TextFieldErrorType
    {
        ExternalRegistrationStartScreenPhoneError,
        ExternalRegistrationFormScreenPhoneError,
        ExternalRegistrationFormScreenNameError,
        ExternalRegistrationFormScreenSurnameError,
        ExternalRegistrationFormSmsCodeError,
        ExternalRegistrationFormScreenEmailError,
        BankCardPanError,
        BankCardDateError,
        BankCardCvvError,
    }
}
