/*
 * Implements IRepository<T> over the injected ApplicationDbContext. Reads are built as IQueryable
 * and run by ExecuteQuery or SingleOrDefaultAsync. InsertAsync and UpdateAsync save at once.
 */
using System.Linq.Expressions;
using Application.Contracts.Persistence.Shared;
using Microsoft.EntityFrameworkCore;

namespace Persistence.Repositories;

public class Repository<T> : IRepository<T> where T : class
{
    private readonly ApplicationDbContext _context;

    public Repository(ApplicationDbContext context)
    {
        _context = context;
    }

    public IQueryable<T> SelectAllAsQuerable(params Expression<Func<T, object>>[] includes)
    {
        IQueryable<T> queryable = _context.Set<T>();
        // Each include is chained onto the previous one, so with no arguments the bare table is
        // returned.
        foreach (var include in includes)
        {
            queryable = queryable.Include(include);
        }

        return queryable;
    }

    public Task<List<TResult>> ExecuteQuery<TResult>(IQueryable<TResult> queryable)
    {
        return queryable.ToListAsync();
    }

    public Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> where, Expression<Func<T, object>> include = null)
    {
        // Returns null when no row matches and throws when more than one does.
        return (include == null ? SelectAllAsQuerable() : SelectAllAsQuerable(include)).SingleOrDefaultAsync(where);
    }

    public async Task<T> InsertAsync(T entity)
    {
        _context.Add(entity);
        await _context.SaveChangesAsync();
        return entity;
    }

    public async Task UpdateAsync(T entity)
    {
        // Update marks the entity and all its properties as modified and starts tracking it if it
        // is detached, so the whole row is written.
        _context.Update(entity);
        await _context.SaveChangesAsync();
    }
}
