/*
 * One difference from ChangeComparable: dotted path and both values, each wrapped.
 */
using MongoDB.Bson;

namespace Melnoren.Serializations.Changes.Models;

public class ChangeModel
{
    public string Path { get; set; } = string.Empty;
    public BsonDocument PrevState { get; set; }
    public BsonDocument CurState { get; set; }
}
