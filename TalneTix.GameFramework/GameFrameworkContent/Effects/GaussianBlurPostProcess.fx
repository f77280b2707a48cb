// One pass of a separable Gaussian blur, drawn as a sprite. BlurPostProcess sets the one-sided
// sample offsets (0 to 5 texels along one axis) and their Gaussian weights; the shader mirrors
// every offset but the centre one to the other side.
// Pixel shader only; SpriteBatch supplies its own vertex shader.

#if OPENGL
    #define SV_POSITION POSITION
    #define PS_SHADERMODEL ps_3_0
#else
    #define PS_SHADERMODEL ps_4_0_level_9_1
#endif

#define SAMPLE_COUNT 6

float2 gSampleOffsets[SAMPLE_COUNT];
float gSampleWeights[SAMPLE_COUNT];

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
    float4 sum = gSampleWeights[0] * tex2D(TextureSampler, input.TexCoord);

    [unroll]
    for (int i = 1; i < SAMPLE_COUNT; i++)
    {
        sum += gSampleWeights[i] * (tex2D(TextureSampler, input.TexCoord + gSampleOffsets[i]) +
                                    tex2D(TextureSampler, input.TexCoord - gSampleOffsets[i]));
    }

    return sum;
}

technique GaussianBlur
{
    pass P0
    {
        PixelShader = compile PS_SHADERMODEL MainPS();
    }
};
