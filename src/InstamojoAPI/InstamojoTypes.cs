namespace InstamojoAPI
{
    // The types that the Instamojo interface names. Nothing in the library calls or implements
    // the interface, so they carry no members.
    public class PaymentOrder { }

    public class CreatePaymentOrderResponse { }

    public class PaymentOrderListRequest { }

    public class PaymentOrderListResponse { }

    public class PaymentOrderDetailsResponse { }

    public class Refund { }

    public class CreateRefundResponce { }
}
