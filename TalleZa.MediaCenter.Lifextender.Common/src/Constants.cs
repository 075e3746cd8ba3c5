namespace TalleZa.MediaCenter.Lifextender.Common
{
    public class Constants
    {
        // Mono does not carry duplex channels over named pipes, so the service is offered over TCP
        // on the loopback address (for "localhost" Mono listens on every interface); its metadata
        // cannot share the service's port.
        public const string IPCAddress = @"net.tcp://127.0.0.1:8732/LifextenderHostedService";
        public const string IPCMexAddress = @"net.tcp://127.0.0.1:8733/LifextenderHostedService/mex";
        public const string WorkingDirName = @"Lifextender Working Bin";
        public const string HelpUrl = @"http://www.help.example/documentation.aspx";
        public const string AnalyzingDirName = "Lifextender Analyzing Bin";
        public const string DonateUrl = @"https://www.paypal.com/cgi-bin/webscr?cmd=_xclick&business=donations%40shop%2eexample&item_name=Lifextender%20Donation&buyer_credit_promo_code=&buyer_credit_product_category=&buyer_credit_shipping_method=&buyer_credit_user_address_change=&no_shipping=0&no_note=1&tax=0&currency_code=USD&lc=US&bn=PP%2dDonationsBF&charset=UTF%2d8";
        public const string DescriptionAppendage = " No Commercials.";
    }
}
