using Application.DTOs.Panel.VairableDefinitions;
using Application.Enums.Panel;
using Application.Objects.Panel;
using Application.Objects.Shared;

namespace Application.Contracts.Infrastructure.Shared;

public interface IHttpRestClient
{
    /// <summary>
    /// Sends the request; a failed or unreadable reply calls onError with the reply's text and is returned, not thrown.
    /// </summary>
    Task<ApiResponse<T>> Send<T>(ApiRequest request, Action<string> onError = null);
}

public interface IEmailService
{
    Task<SysResult> Send(EmailSettingObject _setting);
}

public interface IConvertDTOModelToExcel
{
    ExcelExportResultDTOModel GenerateExcel<T>(LanguageDirection dir, List<T> data, List<(string, string)> headerMapping = null);
}
