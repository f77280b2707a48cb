// Copies the sprite's texture to the render target: the sampled texel times the sprite colour.
// Pixel shader only; SpriteBatch supplies its own vertex shader.

#if OPENGL
    #define SV_POSITION POSITION
    #define PS_SHADERMODEL ps_3_0
#else
    #define PS_SHADERMODEL ps_4_0_level_9_1
#endif

// SpriteBatch binds the texture being drawn to sampler slot 0.
sampler TextureSampler : register(s0);

// What SpriteBatch's vertex shader passes on.
struct VertexShaderOutput
{
    float4 Position : SV_POSITION;
    float4 Color : COLOR0;
    float2 TexCoord : TEXCOORD0;
};

float4 MainPS(VertexShaderOutput input) : COLOR0
{
    return tex2D(TextureSampler, input.TexCoord) * input.Color;
}

technique Copy
{
    pass P0
    {
        PixelShader = compile PS_SHADERMODEL MainPS();
    }
};
