/*
 * Fails any action whose model binding or validation left errors, throwing
 * InvalidInputParametersException with an empty message before the action runs; otherwise the
 * pipeline continues.
 */
using Application.Exceptions.Api;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Api.Infrastracture.ActionFilters;

public class ModelValidatorAsync : ActionFilterAttribute
{
    public override async Task OnActionExecutionAsync(ActionExecutingContext context,
        ActionExecutionDelegate next)
    {
        if (!context.ModelState.IsValid)
        {
            throw new InvalidInputParametersException(string.Empty);
        }

        // The base implementation invokes next, which runs the action itself.
        await base.OnActionExecutionAsync(context, next);
    }
}
