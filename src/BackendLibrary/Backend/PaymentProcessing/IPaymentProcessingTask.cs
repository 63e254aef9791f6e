namespace BackendLibrary.Backend.PaymentProcessing
{
    /// <summary>
    /// Задача процесса оплаты: не снимается из очереди Worker при его остановке, чтобы не прервать платёж.
    /// </summary>
    public interface IPaymentProcessingTask
    {
    }
}
