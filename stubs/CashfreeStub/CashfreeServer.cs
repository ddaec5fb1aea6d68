// STAND-IN: not the Cashfree payment gateway. A small local server that takes the create-order
// POST that cls_membershipdues.Create_order and cls_event_v2.Create_order send, written from what
// those callers send and read, so the library's order calls can run on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace CashfreeStub
{
    public class CashfreeServer
    {
        readonly HttpListener listener = new HttpListener();
        readonly string prefix, clientId, clientSecret;
        readonly HashSet<string> orderIds = new HashSet<string>();
        long lastOrder = 5000000;

        // prefix: the address the callers pass as URL, such as http://127.0.0.1:8766/pg/
        public CashfreeServer(string prefix, string clientId, string clientSecret)
        {
            this.prefix = prefix;
            this.clientId = clientId;
            this.clientSecret = clientSecret;
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Answer(context);
                }
            });
        }

        public void Stop() => listener.Stop();

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            int status = 200;
            JsonNode reply;
            // Only a POST to the orders path is answered. Any other request, including the GET of
            // a single order that Cashfree's API serves, gets 404 here.
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath.TrimEnd('/') != new Uri(prefix + "orders").AbsolutePath)
                { status = 404; reply = Error("requested URL not found", "request_not_found", "invalid_request_error"); }
            else if (request.Headers["x-client-id"] != clientId || request.Headers["x-client-secret"] != clientSecret)
                { status = 401; reply = Error("authentication Failed", "request_failed", "authentication_error"); }
            else
                reply = CreateOrder(body, ref status);

            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        JsonNode CreateOrder(string body, ref int status)
        {
            JsonObject order;
            try { order = JsonNode.Parse(body) as JsonObject; }
            catch (Exception) { order = null; }
            if (order == null)
                { status = 400; return Error("request body is not valid JSON", "request_invalid", "invalid_request_error"); }

            decimal amount = 0;
            try { amount = order["order_amount"]?.GetValue<decimal>() ?? 0; }
            catch (Exception) { }
            JsonObject customer = order["customer_details"] as JsonObject;
            string orderId = order["order_id"]?.ToString();
            if (amount <= 0)
                { status = 400; return Error("order_amount : must be greater than 0", "order_amount_invalid", "invalid_request_error"); }
            if (string.IsNullOrWhiteSpace(customer?["customer_id"]?.ToString()))
                { status = 400; return Error("customer_details.customer_id : is missing in the request", "customer_details.customer_id_missing", "invalid_request_error"); }
            if (string.IsNullOrWhiteSpace(customer["customer_phone"]?.ToString()))
                { status = 400; return Error("customer_details.customer_phone : is missing in the request", "customer_details.customer_phone_missing", "invalid_request_error"); }

            long cfOrderId;
            lock (orderIds)
            {
                if (string.IsNullOrEmpty(orderId))
                    orderId = "order_" + (lastOrder + 1);
                if (!orderIds.Add(orderId))
                    { status = 409; return Error("order with same id is already present", "order_already_exists", "invalid_request_error"); }
                cfOrderId = ++lastOrder;
            }

            DateTimeOffset created = DateTimeOffset.Now;
            string self = prefix + "orders/" + Uri.EscapeDataString(orderId);
            // Apart from the order id, nothing about the order is kept. The payment_session_id is
            // a random string that Cashfree's checkout does not know, and the payments, refunds
            // and settlements URLs lead to paths this stub answers with 404.
            return new JsonObject
            {
                ["cf_order_id"] = cfOrderId,
                ["order_id"] = orderId,
                ["entity"] = "order",
                ["order_currency"] = order["order_currency"]?.ToString() ?? "INR",
                ["order_amount"] = amount,
                ["order_status"] = "ACTIVE",
                ["payment_session_id"] = "session_" + Guid.NewGuid().ToString("N"),
                ["order_expiry_time"] = created.AddDays(30).ToString("yyyy-MM-ddTHH:mm:sszzz"),
                ["order_note"] = null,
                ["created_at"] = created.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                ["order_splits"] = order["order_splits"]?.DeepClone() ?? new JsonArray(),
                ["customer_details"] = customer.DeepClone(),
                ["order_meta"] = order["order_meta"]?.DeepClone(),
                ["order_tags"] = null,
                ["payments"] = new JsonObject { ["url"] = self + "/payments" },
                ["refunds"] = new JsonObject { ["url"] = self + "/refunds" },
                ["settlements"] = new JsonObject { ["url"] = self + "/settlements" }
            };
        }

        static JsonNode Error(string message, string code, string type) =>
            new JsonObject { ["message"] = message, ["code"] = code, ["type"] = type };
    }
}
