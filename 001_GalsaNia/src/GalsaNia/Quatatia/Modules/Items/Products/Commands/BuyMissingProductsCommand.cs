/*
 * Pays for a list of missing products with premium currency, then runs the command that needed
 * them. The caller can ask for a yes/no popup through ShowConfirmationPopup and supplies its
 * confirm delegate. ExecuteCommand changes the local amounts at once. The product counts and the
 * tracking data go into the transfer data, and ActionDone runs the follow-up command.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.WebServices.Batches;

namespace GalsaNia.Quatatia.Modules.Items.Products.Commands
{
    /// <summary>
    /// Buys the missing products with premium currency, then runs the command that needed them.
    /// </summary>
    public class BuyMissingProductsCommand : AbstractCommand, IPaymentRequest
    {
        private readonly List<ProductCount> _missing;
        private readonly AbstractCommand _followUp;
        private readonly Dictionary<string, object> _trackingData;

        public BuyMissingProductsCommand(IEnumerable<ProductCount> missing, AbstractCommand followUp, Dictionary<string, object> trackingData)
        {
            // The sequence is copied to a list so it is enumerated only once, and later changes to
            // the source don't alter the price or the transfer data.
            _missing = missing.ToList();
            _followUp = followUp;
            _trackingData = trackingData;
        }

        public override string CommandName
        {
            get { return "buyMissingProducts"; }
        }

        public int PremiumPrice
        {
            // The price is each count times the unit price, summed: 3 of a product priced 5 plus 2
            // of a product priced 10 gives 35.
            get { return _missing.Sum(each => each.Count * each.Product.Price); }
        }

        public void ShowConfirmationPopup(string title, string content, NotificationDelegate onConfirm, string advisor)
        {
            _messageBus.Publish<ShowPopupMessage>(new ShowTextMessageYesNo(this, content, title, advisor, onConfirm));
        }

        protected override void ExecuteCommand()
        {
            var productManager = ServiceLocator.Instance.GetService<IProductManager>();
            // Premium is deducted first, then each missing count is added. With a price of 35, the
            // crystal amount falls by 35 and each listed product rises by its count.
            productManager.ChangeAmount(ProductManager.PRODUCT_CURRENCY_PREMIUM, -PremiumPrice);
            foreach (var each in _missing)
                productManager.ChangeAmount((string)each.Product.Id, each.Count);
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            // ToDictionary throws if a product appears twice. Tracking keys must differ from
            // "products" and from one another, because Dictionary.Add throws on a duplicate key.
            data.Add("products", _missing.ToDictionary(each => (string)each.Product.Id, each => each.Count));
            foreach (var each in _trackingData)
                data.Add(each.Key, each.Value);
        }

        public override void ActionDone(ExecutionBatchResult result)
        {
            // The result is not inspected; the follow-up runs whatever the result contains.
            _followUp.Execute();
        }
    }
}
