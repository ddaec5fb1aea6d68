/*
 * Declares the operations a payment client offers: create a payment order, list orders, fetch one
 * order by order id or by transaction id, and create a refund.
 */
namespace InstamojoAPI
{
    public interface Instamojo
    {
        CreatePaymentOrderResponse createNewPaymentRequest(PaymentOrder objPaymentRequest);

        PaymentOrderListResponse getPaymentOrderList(PaymentOrderListRequest objPaymentOrderListRequest);

        PaymentOrderDetailsResponse getPaymentOrderDetails(string strOrderId);

        PaymentOrderDetailsResponse getPaymentOrderDetailsByTransactionId(string strTransactionId);

        CreateRefundResponce createNewRefundRequest(Refund objRefund);
    }
}
