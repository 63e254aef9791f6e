/*
 * Empty abstract base that lets PaymentIntentRequest.Handler hold any of the payment-kind handler
 * classes.
 */
namespace BackendLibrary.Backend.PaymentProcessing.PaymentIntent
{
	public abstract class PaymentHandler
	{
	}
}
