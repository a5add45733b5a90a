using System;
using Volo.Abp.Domain.Repositories;

namespace EvreVex.Galralin.DynamicEntity.ModelDefinitions;

/// <summary>GetAsync returns the definition with its fields and validation rules.</summary>
public interface IModelDefinitionRepository : IRepository<ModelDefinition, Guid>
{
}

/// <summary>Keeps the definitions, with their fields and rules, in memory for as long as the application runs.</summary>
public class ModelDefinitionRepository : InMemoryRepository<ModelDefinition, Guid>, IModelDefinitionRepository
{
}
