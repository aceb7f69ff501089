/*
 * Marketplace calls against the version 2 API: creating, listing and editing products, listing
 * purchases, managing the cart and buying. Every method follows one sequence: check license
 * validity and that an access token setting is stored, build a url-encoded form led by the server
 * key, POST it through ExecuteWithRetry to Api_V2_Url with the access token appended, then parse
 * the body into the method's own result type. Status 200 returns (200, object) after a second
 * license check; any other reply returns (400, ErrorObject) once the form and body go to the trace
 * logger; any exception returns (404, API error text plus message). GetMyProductsObject is an
 * alias of GetProductsObject.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using InAppBilling.InAppCore;
using Newtonsoft.Json;
using GaldaLia.Classes.Global;
using GaldaLia.Classes.Posts;
using GaldaLia.Classes.Product;
using InitializeBriteRio = GaldaLia.InitializeWoWonder;
using GetMyProductsObject = GaldaLia.Classes.Product.GetProductsObject;

namespace GaldaLia.Requests
{
    public static partial class RequestsAsync
    {
        public static partial class Market
        {
            //POST /api/add-product
            public static async Task<(int apiStatus, object respond)> CreateProductAsync(string productTitle, string productDescription, string productLocation, string productPrice, string productCurrency, string productCategory, string productType, List<Attachments> attachments)
            {
                try
                {
                    // A failed guard throws the same API error text that the catch uses as its
                    // prefix, so the 404 string then holds that text twice.
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // The guard reads the token through GetSetting; the form below sends it
                    // through GetToken under the same key.
                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // userid is read from UserDetails.UserId at call time instead of coming from
                    // an argument; the other fields are sent exactly as given.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("userid", UserDetails.UserId),
                        new KeyValuePair<string, string>("title", productTitle),
                        new KeyValuePair<string, string>("description", productDescription),
                        new KeyValuePair<string, string>("location", productLocation),
                        new KeyValuePair<string, string>("price", productPrice),
                        new KeyValuePair<string, string>("currency", productCurrency),
                        new KeyValuePair<string, string>("category", productCategory),
                        new KeyValuePair<string, string>("type", productType),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    var obj = JsonConvert.DeserializeObject<CreateProductObject>(respond);
                    // Comparing through ?. makes a body that deserializes to null take the error
                    // path instead of throwing.
                    if (obj?.Status == 200)
                    {
                        // License state is read again after the await, so a state that changed
                        // mid-request turns success into the 404 result.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    // Malformed JSON makes this parse throw, which also ends in the 404 result.
                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/add-product");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // The catch covers the guards, the request, both parses and the trace call, so
                    // every failure reaches the caller as the 404 tuple and never as an exception.
                    ApiTraceLogger.LogException(e, "api/add-product", "CreateProductAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/get-products

            public static async Task<(int apiStatus, object respond)> GetProductsAsync(string userId = "", string limit = "", string offset = "", string categoryId = "", string keyword = "", string distance = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // All six filters are always sent, as empty strings when the caller omits
                    // them; categoryId goes out as category and keyword as search.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                        new KeyValuePair<string, string>("user_id", userId),
                        new KeyValuePair<string, string>("category", categoryId),
                        new KeyValuePair<string, string>("search", keyword),
                        new KeyValuePair<string, string>("distance", distance)
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // Parsed through the GetMyProductsObject alias, the same type
                    // GetPurchasedProductsAsync uses.
                    var obj = JsonConvert.DeserializeObject<GetMyProductsObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // Same recheck as in the other calls: success is returned only while the
                        // license state is still valid.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/get-my-products");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Failures are logged under the label api/get-my-products, the same one used
                    // for the trace call above.
                    ApiTraceLogger.LogException(e, "api/get-my-products", "GetProductsAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/get-purchases

            public static async Task<(int apiStatus, object respond)> GetPurchasedProductsAsync(string limit = "", string offset = "")
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // Only limit and offset follow the server key, and both go out as empty
                    // strings when omitted.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("limit", limit),
                        new KeyValuePair<string, string>("offset", offset),
                    });

                    //   sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // Purchases parse into the same product list type as GetProductsAsync, so
                    // callers can treat both replies alike.
                    var obj = JsonConvert.DeserializeObject<GetMyProductsObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // License state is checked again after the await before the purchase list
                        // is returned.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/get-purchases");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Any exception, including a parse failure, returns the 404 tuple tagged
                    // api/get-purchases.
                    ApiTraceLogger.LogException(e, "api/get-purchases", "GetPurchasedProductsAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/add-to-cart
            public static async Task<(int apiStatus, object respond)> AddToCartAsync(string id, string type)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // The arguments come as id then type, but the form lists type before id;
                    // coupon is always sent with no value.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("type", type),
                        new KeyValuePair<string, string>("coupon", ""),
                        new KeyValuePair<string, string>("id", id),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();

                    // The reply is parsed as AddToCartObject, unlike the MessageObject used by the
                    // Link_Api cart calls.
                    var obj = JsonConvert.DeserializeObject<AddToCartObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // Rechecked after the request, so a state change during the await returns
                        // 404 instead of the cart reply.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/add-to-cart");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api/add-to-cart", "AddToCartAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/get-carts
            public static async Task<(int apiStatus, object respond)> GetCartsAsync()
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // No parameter but the server key is sent, so the request carries only that
                    // key and the access token appended to the URL.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // A reply with Status 200 is returned as GetCartsObject; anything else goes
                    // through the ErrorObject and trace path.
                    var obj = JsonConvert.DeserializeObject<GetCartsObject>(respond);
                    if (obj?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/get-carts");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // All failures in this call, the token guard included, reach the caller as the
                    // 404 tuple.
                    ApiTraceLogger.LogException(e, "api/get-carts", "GetCartsAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/change-qty-product
            public static async Task<(int apiStatus, object respond)> ChangeQtyProductAsync(string id, string qty)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // qty is sent as the caller's string, with no parsing or range check here.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id),
                        new KeyValuePair<string, string>("qty", qty),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is parsed as ChangeQtyProductObject; a null parse falls to the
                    // error path through the ?. comparison.
                    var obj = JsonConvert.DeserializeObject<ChangeQtyProductObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // License state is checked again after the await before the updated
                        // quantity reply is returned.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/change-qty-product");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api/change-qty-product", "ChangeQtyProductAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/buy-product
            public static async Task<(int apiStatus, object respond)> BuyProductAsync(string id)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // Only the product id is sent along with the server key.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", id),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is parsed as BuyProductObject, and a Status other than 200 returns
                    // 400 with the error body.
                    var obj = JsonConvert.DeserializeObject<BuyProductObject>(respond);
                    if (obj?.Status == 200)
                    {
                        // The purchase reply is returned only if the license state is still valid
                        // after the request.
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/buy-product");
                    return (400, error);
                }
                catch (Exception e)
                {
                    ApiTraceLogger.LogException(e, "api/buy-product", "BuyProductAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }

            //POST /api/edit-product
            public static async Task<(int apiStatus, object respond)> EditProductAsync(string productId, string productTitle, string productDescription, string productLocation,
               string productPrice, string productCurrency, string productCategory, string productType, List<Attachments> attachments, string productRemoveImages)
            {
                try
                {
                    if (!ApiTraceLogger.LicenseState.IsValid)
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    if (string.IsNullOrEmpty(InitializeBriteRio.ApiUtilities.GetSetting(LicenseKeys.AccessTokenKey))) // Server key is null 
                        throw new Exception(AppDataReferences.Get_String_Api_Error());

                    // The form repeats CreateProductAsync's fields, with id instead of userid and
                    // an extra remove field carrying productRemoveImages.
                    var formContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("server_key", InitializeBriteRio.ApiUtilities.GetToken(LicenseKeys.AccessTokenKey)),
                        new KeyValuePair<string, string>("id", productId),
                        new KeyValuePair<string, string>("title", productTitle),
                        new KeyValuePair<string, string>("description", productDescription),
                        new KeyValuePair<string, string>("location", productLocation),
                        new KeyValuePair<string, string>("price", productPrice),
                        new KeyValuePair<string, string>("currency", productCurrency),
                        new KeyValuePair<string, string>("category", productCategory),
                        new KeyValuePair<string, string>("type", productType),
                        new KeyValuePair<string, string>("remove", productRemoveImages),
                    });

                    //  sent a HTTP request 
                    HttpResponseMessage response = await ApiResponseParser.ExecuteWithRetry(() => ApiResponseParser.Client.PostAsync(InitializeBriteRio.ApiEndpoints.Api_V2_Url + Current.AccessToken, formContent), 4);

                    var respond = await response.Content.ReadAsStringAsync();
                    // The reply is parsed as EditProductObject, and success needs both Status 200
                    // and a valid license state on the recheck below.
                    var obj = JsonConvert.DeserializeObject<EditProductObject>(respond);
                    if (obj?.Status == 200)
                    {
                        if (!ApiTraceLogger.LicenseState.IsValid)
                            throw new Exception(AppDataReferences.Get_String_Api_Error());

                        return (200, obj);
                    }

                    var error = JsonConvert.DeserializeObject<ErrorObject>(respond);
                    // A failed edit sends the full form, remove field included, to the trace
                    // logger together with the reply body.
                    await ApiTraceLogger.SendFormUrlEncodedAsync(formContent, respond, "api/edit-product");
                    return (400, error);
                }
                catch (Exception e)
                {
                    // Exceptions from any step, including the trace call, are logged here and
                    // returned as the 404 tuple.
                    ApiTraceLogger.LogException(e, "api/edit-product", "EditProductAsync");
                    return (404, AppDataReferences.Get_String_Api_Error() + e.Message);
                }
            }
        }
    }
}
