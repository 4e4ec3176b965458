/*
 * Generic data access. Handlers build queries from SelectAllAsQuerable, optionally with includes,
 * and run those queries, or projections of them, through ExecuteQuery to get a list.
 */
using System.Linq.Expressions;

namespace Application.Contracts.Persistence.Shared;

public interface IRepository<T> where T : class
{
    IQueryable<T> SelectAllAsQuerable(params Expression<Func<T, object>>[] includes);
    Task<List<TResult>> ExecuteQuery<TResult>(IQueryable<TResult> queryable);
    Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> where, Expression<Func<T, object>> include = null);
    Task<T> InsertAsync(T entity);
    Task UpdateAsync(T entity);
}
