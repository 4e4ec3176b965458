/*
 * One class answers all five list requests. MediatR picks the Handle overload by the request type,
 * and each overload projects its own repository's whole table into DTOs and runs the query through
 * ExecuteQuery. No overload filters or sorts, so each call returns every row in no guaranteed
 * order.
 */
using Application.Contracts.Persistence.Shared;
using Application.DTOs.Api.VairableDefinitions;
using Application.DTOs.Api.VairableDefinitions.CurrencyExchangeRateRules;
using Application.DTOs.Api.VairableDefinitions.FlightFareRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchOutputRules;
using Application.DTOs.Api.VairableDefinitions.FlightSearchRules;
using Application.UseCases.Api.VairableDefinitions.Currencies.Queries;
using Application.UseCases.Api.VairableDefinitions.CurrencyExchangeRateRules.Queries;
using Application.UseCases.Api.VairableDefinitions.FlightFareRules.Queries;
using Application.UseCases.Api.VairableDefinitions.FlightSearchOutputRules.Queries;
using Application.UseCases.Api.VairableDefinitions.FlightSearchRules.Queries;
using Domain.Models.VairableDefinitions;
using MediatR;

namespace Application.UseCases.Api.VairableDefinitions.Handlers.Queries
{
    /// <summary>
    /// Loads the currencies and the four rule lists for their memory caches.
    /// </summary>
    internal class VairableDefinitionsQueriesHandler : IRequestHandler<GetCurrenciesListQuery, List<CurrenciesDTOModel>>,
                                                      IRequestHandler<GetCurrencyExchangeRateRulesListQuery, List<CurrencyExchangeRateRulesDTOModel>>,
                                                      IRequestHandler<GetFlightFareRulesListQuery, List<FlightFareRulesDTOModel>>,
                                                      IRequestHandler<GetFlightSearchOutputRulesListQuery, List<FlightSearchOutputRulesDTOModel>>,
                                                      IRequestHandler<GetFlightSearchRulesListQuery, List<FlightSearchRulesDTOModel>>
    {
        #region Fields

        /// <summary>
        /// One repository per table. The open generic IRepository&lt;&gt; registration makes each
        /// one a Repository&lt;T&gt; over the request's single scoped ApplicationDbContext, so the
        /// five reads share one context.
        /// </summary>
        private readonly IRepository<CurrenciesModel> _currenciesRepository;
        private readonly IRepository<CurrencyExchangeRateRulesModel> _currencyExchangeRateRulesRepository;
        private readonly IRepository<FlightFareRulesModel> _flightFareRulesRepository;
        private readonly IRepository<FlightSearchOutputRulesModel> _flightSearchOutputRulesRepository;
        private readonly IRepository<FlightSearchRulesModel> _flightSearchRulesRepository;

        #endregion

        #region Constructors

        public VairableDefinitionsQueriesHandler(IRepository<CurrenciesModel> currenciesRepository,
                                                 IRepository<CurrencyExchangeRateRulesModel> currencyExchangeRateRulesRepository,
                                                 IRepository<FlightFareRulesModel> flightFareRulesRepository,
                                                 IRepository<FlightSearchOutputRulesModel> flightSearchOutputRulesRepository,
                                                 IRepository<FlightSearchRulesModel> flightSearchRulesRepository)
        {
            _currenciesRepository = currenciesRepository;
            _currencyExchangeRateRulesRepository = currencyExchangeRateRulesRepository;
            _flightFareRulesRepository = flightFareRulesRepository;
            _flightSearchOutputRulesRepository = flightSearchOutputRulesRepository;
            _flightSearchRulesRepository = flightSearchRulesRepository;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only Id, Code and Symbol are copied, and since the Select runs in the database, only
        /// those columns are read. A column added to CurrenciesModel reaches the cache only after
        /// it is added to this projection too.
        /// </summary>
        public Task<List<CurrenciesDTOModel>> Handle(GetCurrenciesListQuery request, CancellationToken cancellationToken)
        {
            return _currenciesRepository.ExecuteQuery(_currenciesRepository.SelectAllAsQuerable()
                .Select(c => new CurrenciesDTOModel { Id = c.Id, Code = c.Code, Symbol = c.Symbol }));
        }

        /// <summary>
        /// The four rule lists copy nothing but Id, so their DTOs carry row ids alone. Any rule
        /// column a cache needs has to be added to the matching projection.
        /// </summary>
        public Task<List<CurrencyExchangeRateRulesDTOModel>> Handle(GetCurrencyExchangeRateRulesListQuery request, CancellationToken cancellationToken)
        {
            return _currencyExchangeRateRulesRepository.ExecuteQuery(_currencyExchangeRateRulesRepository.SelectAllAsQuerable()
                .Select(c => new CurrencyExchangeRateRulesDTOModel { Id = c.Id }));
        }

        /// <summary>
        /// Each handler returns the repository's task without awaiting it, so a database error
        /// surfaces where the caller awaits the MediatR result.
        /// </summary>
        public Task<List<FlightFareRulesDTOModel>> Handle(GetFlightFareRulesListQuery request, CancellationToken cancellationToken)
        {
            return _flightFareRulesRepository.ExecuteQuery(_flightFareRulesRepository.SelectAllAsQuerable()
                .Select(c => new FlightFareRulesDTOModel { Id = c.Id }));
        }

        /// <summary>
        /// ToListAsync always yields a list, so an empty rule table gives an empty list rather than
        /// null.
        /// </summary>
        public Task<List<FlightSearchOutputRulesDTOModel>> Handle(GetFlightSearchOutputRulesListQuery request, CancellationToken cancellationToken)
        {
            return _flightSearchOutputRulesRepository.ExecuteQuery(_flightSearchOutputRulesRepository.SelectAllAsQuerable()
                .Select(c => new FlightSearchOutputRulesDTOModel { Id = c.Id }));
        }

        public Task<List<FlightSearchRulesDTOModel>> Handle(GetFlightSearchRulesListQuery request, CancellationToken cancellationToken)
        {
            return _flightSearchRulesRepository.ExecuteQuery(_flightSearchRulesRepository.SelectAllAsQuerable()
                .Select(c => new FlightSearchRulesDTOModel { Id = c.Id }));
        }

        #endregion
    }
}
