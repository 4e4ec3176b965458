/*
 * Body kind; HttpRestClient skips the body only for None and sends Json and Raw alike as JSON.
 */
namespace Domain.Enums;

public enum HttpRequestDataType
{
    None,
    Json,
    Raw
}
