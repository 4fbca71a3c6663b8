using Melnoren.Commons;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;

namespace Melnoren.Serializations.Conventions;

internal class SnakeCaseConvention : ConventionBase, IMemberMapConvention
{
    public void Apply(BsonMemberMap memberMap)
    {
        // Each member's BSON element name is replaced by its snake_case form.
        memberMap.SetElementName(memberMap.MemberName.ToSnakeCase());
    }
}
